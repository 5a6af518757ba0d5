/*
 * Holds the Easy, Medium and Hard daily slots. Get maps a level to its slot and creates the slot
 * on first access.
 */
using System;
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
    [Serializable]
    public class DailyChallengeDataCollection
    {
        public DailyChallengeData Easy;
        public DailyChallengeData Medium;
        public DailyChallengeData Hard;

        public DailyChallengeData Get(DailyChallengeLevel dailyChallengeLevel)
        {
            if (dailyChallengeLevel == DailyChallengeLevel.Easy)
            {
                // A slot can be null after deserialization or before its first use, so it is
                // created here and stored. Callers get a usable object for the three known levels.
                return Easy ?? (Easy = new DailyChallengeData());
            }
            if (dailyChallengeLevel == DailyChallengeLevel.Medium)
            {
                return Medium ?? (Medium = new DailyChallengeData());
            }
            if (dailyChallengeLevel == DailyChallengeLevel.Hard)
            {
                return Hard ?? (Hard = new DailyChallengeData());
            }

            // Any other level has no slot. Callers that index a challenge off this result will
            // fail on null.
            return null;
        }
    }
}
