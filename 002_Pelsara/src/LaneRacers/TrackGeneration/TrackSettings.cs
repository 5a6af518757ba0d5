/*
 * Asset holding the parameters for generating one track: duration, block-type shares, theme bands,
 * pickup frequency and AI setup. TotalBlockCount divides Duration by a fixed average block
 * duration and rounds, and the per-type counts, pickup frequency and theme lookup are all derived
 * from it.
 */
using System;
using System.Collections.Generic;
using Pelsara.Framework.Attributes;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.AI;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Pelsara.LaneRacers.TrackGeneration {
    [CreateAssetMenu(menuName = "Track/Settings")]
    public class TrackSettings : ScriptableObject {
        [Serializable]
        private class DifficultyChance {
            [SerializeField] public Difficulty Difficulty;
            [SerializeField] public float Chance;
        }

        [Serializable]
        private class ThemeAmount {
            [SerializeField] public ContentTheme Theme;
            [SerializeField] public float percentage;
        }

        private const float AVERAGE_BLOCK_DURATION = 4.5f;

        [SerializeField]
        public float Duration = 14;

        [SerializeField]
        [Range(0, 1)]
        private float pickupFrequency;

        [SerializeField]
        private ThemeAmount[] themes;

        [SerializeField]
        [EnumAsIndex(typeof(BlockType))]
        private float[] blockTypes;

        [Header("AI")]
        public int MinAiCount;
        public int MaxAiCount = 1;

        public StartPosition[] StartPositions;

        public BandingConfiguration[] BandingConfigs;
        public VehicleConfig[] VehicleConfigs;

        /// <summary>
        /// With the default Duration, 14 / 4.5 ≈ 3.11 rounds to 3 blocks.
        /// </summary>
        public int TotalBlockCount => Mathf.RoundToInt(Duration / AVERAGE_BLOCK_DURATION);

        public int GetPickupFrequency() {
            // Reduces to 1 / pickupFrequency truncated to int; e.g. 3 blocks at 0.25 gives 3 /
            // 0.75 = 4.
            return (int) (TotalBlockCount / (TotalBlockCount * pickupFrequency));
        }

        public int GetBlockCount(BlockType type) {
            // blockTypes is indexed by BlockType's integer value; a share of 0.4 with 3 blocks
            // gives RoundToInt(1.2) = 1.
            return Mathf.RoundToInt(blockTypes[(int)type] * TotalBlockCount);
        }

        public ContentTheme GetThemeForBlock(int blockIndex)
        {
            if(blockIndex == 0 || themes.Length == 0) {
                return themes[0].Theme;
            }

            // Themes are consecutive bands whose percentages are subtracted until the block's
            // position ratio is used up. Example: 3 blocks, two themes of 0.5, block 1 gives 2/3;
            // minus 0.5 leaves 0.17, minus 0.5 gives -0.33, so the second theme. Past all bands
            // the last theme is returned.
            float themeRatio = (blockIndex+1) / (float)TotalBlockCount;

            for(int i = 0; i < themes.Length; i++) {
                themeRatio -= themes[i].percentage;
                if(themeRatio <= 0.0f) {
                    return themes[i].Theme;
                }
            }
            return themes[themes.Length - 1].Theme;
        }

        public Dictionary<BlockType,int> GetBlockTypeCounts() {
            var blockTypeCounts = new Dictionary<BlockType, int>();
            for (int i = 0; i < blockTypes.Length; i++)
            {
                BlockType blockType = (BlockType)i;
                int count = GetBlockCount(blockType);
                // Types whose rounded count is 0 are left out of the dictionary.
                if(count > 0) {
                    blockTypeCounts.Add(blockType,count);
                }
            }
            return blockTypeCounts;
        }
    }
}
