/*
 * Stores a track's ordered block list and AI racers, either authored as an asset or created by the
 * generator. In the editor, OnValidate fills each block's gameplay block and challenge pool from
 * whichever loaded library lists its content prefab.
 */
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Gameplay.AI;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.TrackGeneration
{
	/// <summary>
	/// This asset is responsible for storing references to all assets that make up an instance of our track.
	/// </summary>
	[CreateAssetMenu(menuName = "Track/Track Definition", fileName = "Track Definition")]
	public class TrackDefinition : ScriptableObject
	{
		public bool autoFillEnabled = true;
		public List<BlockDefinition> Blocks = new List<BlockDefinition>();

		public AIDefinition[] AI = new AIDefinition[0];

		private void OnValidate()
		{
			if (!autoFillEnabled)
				return;

			// Includes library assets loaded in the editor, not only scene objects.
			var libs = Resources.FindObjectsOfTypeAll<BlocksLibrary>();
			for (int i = 0; i < Blocks.Count; i++)
			{
				var block = Blocks[i];
				if (block.Content == null)
					continue;

				bool found = false;

				// No break: if several libraries list the prefab, the last match wins.
				foreach (var lib in libs)
				{
					foreach (var content in lib.BlockContent)
					{
						if (content.contentBlock == block.Content)
						{
							block.Block = content.gameplayBlock;
							block.ChallengePool = lib.ChallengePool;

							found = true;
						}
					}
				}

				if (!found)
				{
					Debug.LogWarning("Matching block not found for " + block.Content);
				}
			}

		}
	}

}
