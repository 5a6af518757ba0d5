using System.Collections.Generic;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.ResourceAssets;
using Pelsara.LaneRacers.Ambience;
using UnityEngine;
// ReSharper disable InconsistentNaming

namespace Pelsara.LaneRacers.Blocks
{
	/// <summary>
	/// A blocks library that holds all the content and gameplay blocks that are contained within the theme.
	/// </summary>
	[CreateAssetMenu(menuName = "Content/Blocks Library")]
	public class BlocksLibrary : ScriptableObject
	{
		#region ----- Visuals -----

		[Header("Visuals")]
		public AmbienceSettings[] Ambience;

		#endregion

		#region ----- Audio -----

		[Header("Audio")]
		public AudioKeyReference AmbientKeyReference;

		#endregion

		#region ----- Unique blocks -----

		[Header("Unique Blocks")]
		public Block StartBlock;
		public Block FinishBlock;
		public Block Transition;
		public Block[] UniqueBlocks;
		[HideInInspector]
		public BlockContent[] BlockContent;

		#endregion

		#region ----- Challenges -----

		[Header("Challenges")]
		public ChallengePool ChallengePool;

		#endregion




		/// <summary>
		/// Gets the content block prefab from the linked gameplay block.
		/// </summary>
		/// <param name="gameplay">The gameplay block to get a prefab for.</param>
		/// <returns>The content block prefab.</returns>
		public GameObject GetContentBlockPrefab(Block gameplay)
		{
			// Only the first matching entry is returned, so duplicate gameplay blocks take the
			// first content entry.
			for(var i = 0; i < BlockContent.Length; i++)
			{
				if(BlockContent[i].gameplayBlock == gameplay)
				{
					return BlockContent[i].contentBlock;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns a new list with all the gameplay block of the library.
		/// </summary>
		/// <returns>List of all the gameplay blocks.</returns>
		public List<Block> GetAllGameplayBlocks()
		{
			var gameplayBlocks = new List<Block>();

			// Unique blocks come first in the list, followed by the content-bound gameplay blocks.
			gameplayBlocks.AddRange(UniqueBlocks);

			for(var i = 0; i < BlockContent.Length; i++)
			{
				gameplayBlocks.Add(BlockContent[i].gameplayBlock);
			}

			return gameplayBlocks;
		}
	}
}
