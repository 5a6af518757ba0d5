using Pelsara.Framework.Attributes;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.LaneRacers.Blocks
{
	/// <summary>
	/// Holds prefabs for all existing challenges.
	/// </summary>
	[CreateAssetMenu(fileName = "Challenge Library", menuName = "Content/Challenge Library")]
	public class ChallengePool : ScriptableObject
	{
		#region ----- Backingfields -----

		[EnumAsIndex(typeof (ChallengeType))]
		[SerializeField]
		private GameObject[] prefabs = new GameObject[12];

		#endregion

		#region ----- Methods -----

		/// <summary>
		/// Post load initialize function for creating pools.
		/// </summary>
		public void InitializePool()
		{
			for(int i = 0; i < prefabs.Length; i++)
			{
				if(prefabs[i] != null)
				{
					// Each defined prefab is warmed up with three pooled instances.
					SimplePool.AddObjectsToPool(prefabs[i], 3);
				}
				else if(i != (int)ChallengeType.Coin)
				{
					Debug.LogErrorFormat("Challenge pool {0} has some undefined obstacles!", name);
				}
			}
		}

		/// <summary>
		/// Request a spawn of the defined challenge type on the position with rotation.
		/// </summary>
		/// <param name="type">The type of the challenge to spawn.</param>
		/// <param name="position">The position to spawn it on.</param>
		/// <param name="rotation">The rotation to spawn it with.</param>
		/// <returns>The spawned instance.</returns>
		public GameObject SpawnChallenge(ChallengeType type, Vector3 position, Quaternion rotation)
		{
			int id = (int)type;

			// Types beyond the array or without a prefab give null, and callers must handle that.
			if(id < prefabs.Length && prefabs[id] != null)
			{
				return SimplePool.Spawn(prefabs[id], position, rotation);
			}

			Debug.LogErrorFormat("{0} does not have a prefab defined in challenge pool {1}", type, name);
			return null;
		}

		#endregion
	}
}
