/*
 * Reward that adds Value to the player's soft currency when processed.
 */
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Sheets;
using Pelsara.LaneRacers.UI;
using Pelsara.Localizations;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Rewards
{
    public class SoftCurrencyReward : Reward
    {
        private const string LOCALIZATION_KEY = "Shop.SoftCurrency";

        public override RewardTypes RewardType { get { return RewardTypes.SoftCurrency; } }

        public override string Name { get { return LOCALIZATION_KEY.Localize(); } }

        public override void Process()
        {
            // Marking the save data dirty after the change lets the service know the data must be
            // persisted.
            playerDataService.PlayerData.SoftCurrency.AddAmount(Value);
            playerDataService.SetDirty();
        }
    }
}
