/*
 * Represents a daily challenge difficulty tier as a registry enum item, holding candidate
 * challenges and a wait-expiration time in minutes. Three tiers are resolved lazily from the
 * registry and cached, and GenerateNextChallenge produces a fresh challenge object from the tier's
 * list.
 */
using System.Collections.Generic;
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
    /// <summary>
    /// Adds a menu entry so new tier assets can be created from the Unity editor's asset menu.
    /// </summary>
    [CreateAssetMenu(menuName = "DailyChallenges/DailyChallengeLevel")]
    public class DailyChallengeLevel : EnumItem
    {
        [SerializeField] private List<DailyChallenge> tempPossibleChallenges;

        /// <summary>
        /// Stored in minutes; callers that need other units must convert it themselves.
        /// </summary>
        [SerializeField] private float minutesForWaitExpiration;

        private static DailyChallengeLevels values;

        public static DailyChallengeLevels Values
        {
            get
            {
                if (values == null)
                {
                    values = (DailyChallengeLevels)EnumRegistry.GetEnum("bbcde07afd1874949a7b0fd0205cd39c");
                }

                return values;
            }
        }

        private static DailyChallengeLevel easy;

        public static DailyChallengeLevel Easy
        {
            get
            {
                if (easy == null && Values != null)
                {
                    easy = (DailyChallengeLevel)Values.GetEnumItem("4664a57324bce484688cd7483a3834da");
                }

                return easy;
            }
        }

        private static DailyChallengeLevel medium;

        public static DailyChallengeLevel Medium
        {
            get
            {
                if (medium == null && Values != null)
                {
                    medium = (DailyChallengeLevel)Values.GetEnumItem("bfb02d10de6e9ff4bba9212e68750dd0");
                }

                return medium;
            }
        }

        private static DailyChallengeLevel hard;

        public static DailyChallengeLevel Hard
        {
            get
            {
                if (hard == null && Values != null)
                {
                    hard = (DailyChallengeLevel)Values.GetEnumItem("0bd0acc9b8bb051428f0bd0d00ca116a");
                }

                return hard;
            }
        }

        public float MinutesForWaitExpiration => minutesForWaitExpiration;

        /// <summary>
        /// Instantiate returns a new copy of the first list entry, so changes to the result leave
        /// the stored asset untouched; an empty list makes the index throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public DailyChallenge GenerateNextChallenge()
        {
            return Instantiate(tempPossibleChallenges[0]);
        }
    }
}
