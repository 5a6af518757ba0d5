/*
 * Reward that adds its Value to the player's hard currency and marks the save dirty; its name is
 * the localized Shop.HardCurrency key.
 */
using Pelsara.Localizations;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Rewards
{
    public class HardCurrencyReward : Reward
    {
        private const string LOCALIZATION_KEY = "Shop.HardCurrency";

        public override RewardTypes RewardType => RewardTypes.HardCurrency;

        public override string Name => Localization.Localize(LOCALIZATION_KEY);

        public override void Process()
        {
            playerDataService.PlayerData.HardCurrency.AddAmount(Value);
            playerDataService.SetDirty();
        }
    }
}
