/*
 * Serializable list of one tier's challenges, built from config records and stored in the cup save
 * data; each challenge also gets an index that runs across the whole cup.
 */
using Pelsara.LaneRacers.Metagame.Challenges;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Cups
{
    [Serializable]
    public class TierChallenges
    {
        [SerializeField] private int tier;

        [SerializeField]
        private List<Challenge> challenges = new();

        public TierChallenges(int tier, List<ICupChallengeConfigRecord> configs, int globalIndexOffset)
        {
            this.tier = tier;

            for (int challengeIndex = 0; challengeIndex < configs.Count; challengeIndex++)
            {
                ICupChallengeConfigRecord challengeConfig = configs[challengeIndex];

                Challenge challenge = challengeConfig.Challenge.GetChallenge(challengeConfig);
                // Offset plus position within the tier: with offset 3, the second record gets
                // global index 4.
                challenge.GlobalIndex = globalIndexOffset + challengeIndex;

                challenges.Add(challenge);
            }
        }

        public Challenge this[int index] => challenges[index];

        public int Count => challenges.Count;
        public List<Challenge> Challenges => challenges;
        public int Tier => tier;
    }
}
