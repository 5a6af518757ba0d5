/*
 * Serializable cup state: lifecycle state, challenge progress, collected flags, current tier, and
 * per-tier competitions and challenges. Tier caps come from the last challenge of each tier.
 * League lookups clamp the index into the league list.
 */
using System;
using System.Collections.Generic;
using Pelsara.LaneRacers.Database.Leagues;
using Pelsara.LaneRacers.Metagame.Challenges;
using Pelsara.LaneRacers.Sheets;
using UnityEngine;

#pragma warning disable 0649

namespace Pelsara.LaneRacers.Metagame.Cups
{
    [Serializable]
    public class CupData
    {
        /// <summary>
        /// Cap returned for every tier, including negative ones, when the cup has no tier
        /// challenges. In that case the previous-tier cap and the tier cap are both 100.
        /// </summary>
        private const int MAX_FLAGS_NO_CUP = 100;

        public CupStates State;
        public int ChallengeIndex;
        public ICupConfig Config;
        public Currency FlagsCollected;
        public int Tier;
        public List<Competition> TierCompetitions;
        public List<TierChallenges> TierChallenges;

        public DateTime EndDate => CupsSheet.Instance[Config.ID].EndDate;

        /// <summary>
        /// Every new instance starts from Reset: Locked, tier 0, empty lists.
        /// </summary>
        public CupData() => Reset();

        public string GetCurrentLeagueName()
        {
            return GetLeagueName(Tier);
        }

        public string GetLeagueName(int tier)
        {
            var leagueID = GetLeagueIDByIndex(tier);
            return leagueID.LocalizatedName;
        }

        /// <summary>
        /// Null when the cup isn't in progress, the tier is past the challenge list, or
        /// ChallengeIndex is past the tier's challenges.
        /// </summary>
        public Challenge ActiveChallenge
        {
            get
            {
                if (State != CupStates.InProgress)
                {
                    return null;
                }

                if (Tier >= TierChallenges.Count)
                {
                    return null;
                }

                var tierChallenges = TierChallenges[Tier];
                if (ChallengeIndex >= tierChallenges.Count)
                {
                    return null;
                }

                return TierChallenges[Tier][ChallengeIndex];
            }
        }
        public List<Challenge> CurrentTierChallenges => TierChallenges[Tier].Challenges;

        public int GetMaxFlagsInCurrentTier()
        {
            return GetMaxFlagsInTier(Tier);
        }

        /// <summary>
        /// Span of flags a tier covers. With caps 50 for tier 0 and 120 for tier 1, tier 1 spans 70
        /// and tier 0 spans 50 - 0.
        /// </summary>
        public int GetRelativeMaxPointsInTier(int targetTier)
        {
            var maxAmountInCurrentTier = GetMaxFlagsInTier(targetTier);
            var maxAmountInPreviousTier = GetMaxFlagsInTier(targetTier - 1);
            return maxAmountInCurrentTier - maxAmountInPreviousTier;
        }

        public int GetRelativeMaxPointsInCurrentTier()
        {
            var maxAmountInCurrentTier = GetMaxFlagsInCurrentTier();
            var maxAmountInPreviousTier = GetMaxFlagsInTier(Tier - 1);
            return maxAmountInCurrentTier - maxAmountInPreviousTier;
        }

        public int GetMaxPointsInPreviousTier()
        {
            return GetMaxFlagsInTier(Tier - 1);
        }

        /// <summary>
        /// A tier's cap is the FlagsToUnlock of its last challenge. An index outside the list gives
        /// 0, so tier 0's previous cap is 0.
        /// </summary>
        public int GetMaxFlagsInTier(int tier)
        {
            if (TierChallenges.Count == 0)
            {
                return MAX_FLAGS_NO_CUP;
            }

            if (tier < 0 ||
                tier > TierChallenges.Count - 1)
            {
                return 0;
            }

            var tierChallengesCount = TierChallenges[tier].Challenges.Count;
            return TierChallenges[tier].Challenges[tierChallengesCount - 1].FlagsToUnlock;
        }

        public void Reset()
        {
            State = CupStates.Locked;
            ChallengeIndex = 0;
            Config = null;
            FlagsCollected = new Currency();
            Tier = 0;
            TierChallenges = new List<TierChallenges>();
            TierCompetitions = new List<Competition>();
        }

        public LeagueID GetCurrentLeagueID()
        {
            return GetLeagueIDByIndex(Tier);
        }

        public LeagueID GetNextLeagueID()
        {
            return GetLeagueIDByIndex(Tier + 1);
        }

        /// <summary>
        /// Clamped: with three leagues, index 5 gives the last and -1 the first, so GetNextLeagueID
        /// on the last tier returns the same league.
        /// </summary>
        public LeagueID GetLeagueIDByIndex(int targetIndex)
        {
            int currentLeagueIndex = Mathf.Clamp(targetIndex, 0, LeagueID.Values.Count - 1);
            return LeagueID.Values[currentLeagueIndex];
        }

        /// <summary>
        /// Tier is zero-based; the display number adds 1, and the next league adds 2.
        /// </summary>
        public string GetCurrentLeagueNumericDisplay()
        {
            return GetLeagueNumericDisplay(Tier + 1);
        }

        public string GetNextLeagueNumericDisplay()
        {
            return GetLeagueNumericDisplay(Tier + 2);
        }
        
        public string GetLeagueNumericDisplay(int targetTier)
        {
            return Localizations.LocalizationKeys.PodiumNumericLeagueDisplay.FormatLocalized(targetTier);
        }
    }
}
