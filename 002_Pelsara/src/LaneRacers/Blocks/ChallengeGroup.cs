using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Pelsara.LaneRacers.Blocks
{
	/// <summary>
	/// Holds all the information about the challenge group and what users can reasonable do with the block.
	/// </summary>
	[Serializable]
	public class ChallengeGroup
	{
		#region ----- Properties -----

		/// <summary>
		/// List of challenges that are defined for this challenge group.
		/// </summary>
		public List<ChallengeDefinition> Challenges
		{
			get
			{
				// This returns the same list as GetAllChallenges, so changes made through either
				// one show in the group.
				return challenges;
			}
		}

		/// <summary>
		/// Difficulty level of this group.
		/// </summary>
		public Difficulty Difficulty
		{
			get
			{
				return difficulty;
			}

			set
			{
				difficulty = value;
			}
		}

		/// <summary>
		/// Is it possible to vertically flip the block and have the blueline that remains still be completable.
		/// </summary>
		public bool CanBeFlipped
		{
			get
			{
				return canBeFlipped;
			}

			set
			{
				canBeFlipped = value;
			}
		}

		/// <summary>
		/// Can the group of challenges be mirrored vertically?
		/// </summary>
		public bool CanBeMirrored
		{
			get
			{
				return canBeMirrored;
			}

			set
			{
				canBeMirrored = value;
			}
		}

		#endregion



		#region ----- Backingfields -----

		[SerializeField]
		private Difficulty difficulty;
		[SerializeField]
		private List<ChallengeDefinition> challenges = new List<ChallengeDefinition>();
		[SerializeField]
		private bool canBeFlipped = true;
		[SerializeField]
		private bool canBeMirrored = true;

		#endregion



		#region ----- Methods -----

		/// <summary>
		/// Will create a string formatting you can use in the list selection.
		/// </summary>
		/// <returns>The string of the challenge group.</returns>
		public override string ToString()
		{
			var builder = new StringBuilder();
			// The text is shown in the editor selection list, so changing it changes what
			// designers see.
			builder.Append(difficulty);
			builder.Append(" - ");

			if(canBeFlipped)
			{
				builder.Append("fillapable");
			}

			builder.Append(" - ");

			if(canBeMirrored)
			{
				builder.Append("mirrorable");
			}

			return builder.ToString();
		}

		/// <summary>
		/// Returns a list of all the challenges defined on the group.
		/// </summary>
		/// <returns>List of challenge definitions.</returns>
		public List<ChallengeDefinition> GetAllChallenges()
		{
			return challenges;
		}

		/// <summary>
		/// Add a new challenge to the group of the specified type.
		/// </summary>
		/// <param name="type">The type of the challenge to add.</param>
		public void AddNewChallenge(ChallengeType type)
		{
			challenges.Add(new ChallengeDefinition(type));
		}

		/// <summary>
		/// Removes the specified challenge definition from the group.
		/// </summary>
		/// <param name="challenge">The challenge definition to remove from the group.</param>
		public void RemoveChallenge(ChallengeDefinition challenge)
		{
			// Removal compares references because ChallengeDefinition does not override equality.
			challenges.Remove(challenge);
		}
		#endregion
	}
}
