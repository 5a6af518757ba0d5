/*
 * Soft-currency reward for tutorial milestones: it grants currency the same way as
 * SoftCurrencyReward and reports the same reward type, but its name includes the amount.
 */
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Sheets;
using Pelsara.LaneRacers.UI;
using Pelsara.Localizations;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Rewards
{
    public class TutorialCurrencyReward : Reward
    {
        private const string LOCALIZATION_KEY = "General.SoftCurrencyAmount";

        public override RewardTypes RewardType { get { return RewardTypes.SoftCurrency; } }

        /// <summary>
        /// The localized template gets Value in place of {0}, so a Value of 500 shows 500 in the
        /// name.
        /// </summary>
        public override string Name { get { return string.Format(LOCALIZATION_KEY.Localize(),Value); } }

        public override void Process()
        {
            playerDataService.PlayerData.SoftCurrency.AddAmount(Value);
            playerDataService.SetDirty();
        }
    }
}
