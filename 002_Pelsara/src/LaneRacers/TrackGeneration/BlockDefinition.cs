/*
 * Serializable record of one track block: gameplay block, content prefab, difficulty, challenge
 * pool, ambience and pickup flag. IsForward defaults to true unless the generator clears it.
 */
using Pelsara.LaneRacers.Ambience;
using Pelsara.LaneRacers.Blocks;
using System;
using Pelsara.Framework.Audio.Library;
using UnityEngine;

namespace Pelsara.LaneRacers.TrackGeneration
{
	[Serializable]
	public class BlockDefinition
	{
		public Blocks.Block Block;
		public GameObject Content;
		public Difficulty Difficulty;
		public ChallengePool ChallengePool;
		public bool IsForward = true;
		public AudioKeyReference AmbientKeyReference;
        public AmbienceSettings AmbienceSettings;
		public bool ShouldSpawnPickups;

		public BlockDefinition(Blocks.Block block)
		{
			Block = block;
		}
	}
}
