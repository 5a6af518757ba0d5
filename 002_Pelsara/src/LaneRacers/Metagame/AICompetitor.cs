/*
 * An AI opponent in a cup tier. Its flag count lives on the object, and every SetPoints caps it at
 * maxFlags. Tier-relative values subtract caps read from the saved CupData. Gains come from
 * SimulateProgress, which scales a random draw by the player's flag score.
 */
using System;
using Pelsara.LaneRacers.Graphics.Character;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.UI;
using Pelsara.LaneRacers.UI.PlayerLabels;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame
{
    [Serializable]
    public class AICompetitor : Competitor
    {
        private const float LOWER_MULTIPLIER_FLAG_RANDOM = 0.7f;
        private const float HIGHER_MULTIPLIER_FLAG_RANDOM = 1.3f;

        [SerializeField] private OpponentData opponentData ;
        [SerializeField] private int maxFlags;
        
        
        /// <summary>
        /// Flags are assigned directly here, so the maxFlags cap is only applied by later SetPoints
        /// calls.
        /// </summary>
        public AICompetitor(OpponentData opponentData, int flags, int maxFlags)
        {
            this.flags = flags;
            this.opponentData = opponentData;
            this.maxFlags = maxFlags;
        }

        public OpponentData OpponentData => opponentData;

        public override int GetFlags()
        {
            return flags;
        }

        public override int GetCurrentTierRelativePoints()
        {
            return flags - dataService.PlayerData.CupData.GetMaxPointsInPreviousTier();
        }

        /// <summary>
        /// Subtracts the cap of the tier below targetTier. For tier 0 that cap is 0 when the cup
        /// has tier challenges, so the absolute flags come back.
        /// </summary>
        public int GetRelativePointsToTier(int targetTier)
        {
            return flags - dataService.PlayerData.CupData.GetMaxFlagsInTier(targetTier - 1);
        }

        public override string GetName()
        {
            return opponentData.CharacterData.Name;
        }

        public override Texture GetTexture()
        {
            return opponentData.CharacterData.Locale.GetTexture();
        }

        public override BodyType GetBodyType()
        {
            return opponentData.BodyType;
        }

        public override Locale GetLocale()
        {
            return opponentData.CharacterData.Locale;
        }

        /// <summary>
        /// Reduces to flags &gt;= the target tier's cap. With caps 50 and 120 for tiers 0 and 1,
        /// 130 flags give 80 &gt;= 70 for tier 1.
        /// </summary>
        public override bool IsQualified(int targetTierIndex)
        {
            return GetRelativePointsToTier(targetTierIndex) >=
                   dataService.PlayerData.CupData.GetRelativeMaxPointsInTier(targetTierIndex);
        }

        public void SimulateProgress(int playerFlagScore)
        {
            AddFlags(GetSimulatedFlags(playerFlagScore));
        }

        public void AddFlags(int flagAmount)
        {
            SetPoints(flags + flagAmount);
        }

        public override void SetPoints(int finalPoints)
        {
            flags = Mathf.Min(finalPoints, maxFlags);
        }

        /// <summary>
        /// Example: 10 player flags times a multiplier of 0.7 to 1.3 gives 7 to 13 after rounding.
        /// The integer Range then excludes its max, so 10 yields 0 to 9, trimmed to the room left
        /// under maxFlags. Nothing is added to flags here.
        /// </summary>
        public int GetSimulatedFlags(int playerEarnedFlags)
        {
            var randomNumber = UnityEngine.Random.Range(LOWER_MULTIPLIER_FLAG_RANDOM, HIGHER_MULTIPLIER_FLAG_RANDOM);
            var multipliedPoints = Mathf.RoundToInt(playerEarnedFlags * randomNumber);
            var targetCollectedFlags = UnityEngine.Random.Range(0, multipliedPoints);
            return Mathf.Min(targetCollectedFlags, maxFlags - flags);
        }

        public void SetMaxPoints(int targetMaxPoints)
        {
            maxFlags = targetMaxPoints;
        }
    }
}
