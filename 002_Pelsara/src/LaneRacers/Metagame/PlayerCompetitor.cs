/*
 * The player's leaderboard entry holds no flags of its own. Points read and write
 * CupData.FlagsCollected, and identity comes from the saved player data, so every instance reports
 * the same values.
 */
using Pelsara.LaneRacers.Graphics.Character;
using Pelsara.LaneRacers.UI.PlayerLabels;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame
{
    public class PlayerCompetitor : Competitor
    {
        public override void SetPoints(int amount)
        {
            dataService.PlayerData.CupData.FlagsCollected.SetAmount(amount);
        }

        public override int GetFlags()
        {
            return dataService.PlayerData.CupData.FlagsCollected.Amount;
        }

        public override int GetCurrentTierRelativePoints()
        {
            return dataService.PlayerData.CupData.FlagsCollected.Amount -
                   dataService.PlayerData.CupData.GetMaxPointsInPreviousTier();
        }

        public override string GetName()
        {
            return dataService.PlayerData.UserName;
        }

        public override Texture GetTexture()
        {
            return dataService.PlayerData.UserLocale.GetTexture();
        }

        public override BodyType GetBodyType()
        {
            return dataService.PlayerData.SelectedCharacter.BodyType;
        }

        public override Locale GetLocale()
        {
            return dataService.PlayerData.UserLocale;
        }

        /// <summary>
        /// Reads points through the service's shared PlayerCompetitor, which equals this one's
        /// since all instances read the same save. When targetTierIndex is the current tier, the
        /// test reduces to collected flags &gt;= that tier's cap.
        /// </summary>
        public override bool IsQualified(int targetTierIndex)
        {
            return competitionService.Reference.PlayerCompetitor.GetCurrentTierRelativePoints() >=
                   dataService.PlayerData.CupData.GetRelativeMaxPointsInTier(targetTierIndex);
        }
    }
}
