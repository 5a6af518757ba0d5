using System.Collections.Generic;
using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.LaneRacers.Blocks
{
	/// <summary>
	/// Holds all challenge related data and has managment functionality for handling challenges on a block.
	/// </summary>
	public class BlockChallenges : MonoBehaviour
	{
		#region ----- Properties -----

		/// <summary>
		/// The challenge group that is currently selected.
		/// </summary>
		public ChallengeGroup SelectedChallenge
		{
			get
			{
				return selectedChallenge;
			}
		}

		/// <summary>
		/// Object that has the list of all available challenges.
		/// </summary>
		public ChallengePool ChallengePool { get; set; }
		/// <summary>
		/// Should this block spawn pickups?
		/// </summary>
		public bool ShouldSpawnPickups { get; set; }

		/// <summary>
		/// All challenge groups defined on this block.
		/// </summary>
		public List<ChallengeGroup> Challenges
		{
			get
			{
				return challenges;
			}
		}

		/// <summary>
		/// The block the challenges belong to.
		/// </summary>
		public Block Block
		{
			get
			{
				// The block is looked up once and then cached, unless a serialized reference was
				// already set.
				return block ?? (block = GetComponent<Block>());
			}
		}

		#endregion



		#region ----- Backingfields -----

		[SerializeField]
		private Block block;
		[SerializeField]
		private List<ChallengeGroup> challenges = new List<ChallengeGroup>();
		[Inject]
		private TutorialService tutorialService;
		private ChallengeGroup selectedChallenge;
		private List<GameObject> challengeInstances = new List<GameObject>();

		#endregion



		#region ----- MonoBehaviours -----

		/// <summary>
		/// Invoked when a script instance is being loaded.
		/// </summary>
		private void Awake()
		{
			ServiceInjector.InjectInto(this);
		}

		#endregion

		#region ----- Methods -----

		/// <summary>
		/// Gets the <see cref="Difficulty"/> flag of all the <see cref="ChallengeGroup"/> that are contained on this block.
		/// </summary>
		/// <param name="forward">States if the block is being flipped or not.</param>
		/// <returns>The difficulty flag.</returns>
		public Difficulty GetDifficultyFlag(bool forward)
		{
			var result = Difficulty.None;

			for(int i = 0; i < challenges.Count; i++)
			{
				// When the block runs backward, only groups that can be flipped add to the flag.
				if(!forward && !challenges[i].CanBeFlipped)
				{
					continue;
				}

				result |= challenges[i].Difficulty;
			}

			return result;
		}

		/// <summary>
		/// Called from editor to select a challenge from list of challenges based on the defined index and difficulty.
		/// </summary>
		/// <param name="difficulty">The difficulty of the challenge.</param>
		/// <param name="selectionIndex">The current selection index to offset the selection.</param>
		public void SelectChallenge(Difficulty difficulty, int selectionIndex)
		{
			if(challenges.Count == 0)
			{
				return;
			}

			// Only groups whose difficulty matches exactly are picked, because this is an equality
			// test and not a flag test.
			var possibleChallenges = challenges.Where(t => t.Difficulty == difficulty).ToList();

			if(possibleChallenges.Count != 0)
			{
				// The modulo keeps any non-negative offset in range, so consecutive blocks with
				// increasing offsets cycle through the matching groups.
				selectedChallenge = possibleChallenges[selectionIndex % possibleChallenges.Count];
			}
			else
			{
				// If no group matches, one is picked from all groups so the block still gets a
				// challenge.
				selectedChallenge = challenges[selectionIndex % challenges.Count];
			}
		}

		/// <summary>
		/// Spawns the selected challenges.
		/// </summary>
		public void SpawnSelectedChallenges()
		{
			if(selectedChallenge == null)
			{
				return;
			}

			if(ChallengePool == null)
			{
				Debug.LogError("No Challenge Pool was defined for this Track Definition");
				return;
			}

			// Both passes share one mirror roll so that elevated and ground challenges stay on the
			// same side.
			bool mirror = Random.Range(0f, 1f) < 0.5f;
			// Ground challenges are spawned before the elevation pass.
			SpawnChallenges(selectedChallenge.Challenges, mirror, false);
			SpawnChallenges(selectedChallenge.Challenges, mirror, true);
		}

		/// <summary>
		/// Spawn all challenge definition for the selected parameter.
		/// </summary>
		/// <param name="challenges">List of challenge definitions.</param>
		/// <param name="isMirrorerd">Should we mirror the challenges?</param>
		/// <param name="elevationPass">If spawning only elevation challenges.</param>
		private void SpawnChallenges(List<ChallengeDefinition> challenges, bool isMirrorerd, bool elevationPass)
		{
			for(int i = 0; i < challenges.Count; i++)
			{
				var challenge = challenges[i];

				if(challenge == null || challenge.CanBeElevated() != elevationPass)
				{
					continue;
				}

				// Flags are never spawned as objects.
				if(challenge.ChallengeType == ChallengeType.Flag)
				{
					continue;
				}

				SpawnChallenge(challenge, isMirrorerd, elevationPass);
			}
		}

		/// <summary>
		/// Spawns a challenge definition with the specified parameters.
		/// </summary>
		/// <param name="challenge">The challenge definition to spawn.</param>
		/// <param name="isMirrored">Is the challenge mirrored?</param>
		/// <param name="elevationPass">Is this an elevation pass?</param>
		private void SpawnChallenge(ChallengeDefinition challenge, bool isMirrored, bool elevationPass)
		{
			if(challenge.ChallengeType == ChallengeType.Pickup && !ShouldSpawnPickups)
			{
				return;
			}

			GameObject prefab = ChallengePool.SpawnChallenge(challenge.ChallengeType, Vector3.zero, Quaternion.identity);

			if(prefab == null)
			{
				Debug.LogError("Prefab for challenge type " + challenge.ChallengeType +
				               " was not defined!");
				return;
			}

			TrackObject challengeObject = prefab.GetComponent<TrackObject>();

			if(challengeObject == null)
			{
				Debug.LogErrorFormat("Trackobject {0} has missing components, add the obstacle script and a box collider to fix!",
				                     prefab.name);

				return;
			}

			TrackLane lane = challenge.Lane;
			Direction direction = challenge.OffsetDirection;

			if(isMirrored)
			{
				// Mirroring negates the lane and offset values, which assumes these enums are
				// symmetric around zero with the center at zero.
				lane = (TrackLane)((int)lane * -1);
				direction = (Direction)((int)direction * -1);
			}

			// This uses the Block property, so the block is looked up if the serialized field
			// is not assigned.
			challengeObject.Track = Block.Track;
			challengeObject.Distance = challenge.Distance;
			challengeObject.Lane = lane;
			challengeObject.OffsetDirection = direction;
			challengeObject.IsAlignedForward = Block.IsForwardConnected;
			challengeObject.CanBeElevated = elevationPass;

			challengeObject.UpdatePosition();
			// Pooled instances are tracked so DespawnSelectedChallenges can give them back to the
			// pool.
			challengeInstances.Add(prefab);
		}

		/// <summary>
		/// Add an instance to the destroy list.
		/// </summary>
		/// <param name="instance">The instance to be added.</param>
		public void AddInstance(UnityEngine.GameObject instance)
		{
			challengeInstances.Add(instance);
		}

		/// <summary>
		/// Destroys all the selected challenges.
		/// </summary>
		public void DespawnSelectedChallenges()
		{
			for(int i = 0; i < challengeInstances.Count; i++)
			{
				SimplePool.Despawn(challengeInstances[i]);
			}

			// The list is cleared after despawning so an instance is never returned to the pool
			// twice.
			challengeInstances.Clear();
		}

		#endregion
	}
}
