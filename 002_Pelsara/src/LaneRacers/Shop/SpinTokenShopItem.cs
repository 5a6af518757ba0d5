/*
 * Sells spin tokens. ShopService creates it from SpinTokens sheet records without a product config
 * or a rewards key, and the item computes its one reward whenever Rewards is read.
 */
namespace Pelsara.LaneRacers.Shop
{
    using Framework.Core.ServiceLocator;
    using LaneRacers.Metagame;
    using LaneRacers.Metagame.Rewards;
    using LaneRacers.PlayerSaveData;
    using LaneRacers.Store;
    using Localizations;
    using System.Collections.Generic;

    public class SpinTokenShopItem : MiscellaneousShopItem
    {
        private ServiceReference<RewardFactory> rewardFactoryServiceReference = default;
        private ServiceReference<BasePlayerDataService> playerDataServiceReference = default;

        public SpinTokenShopItem(string id, ProductConfig productConfig, string rewardsKey, RequiredCurrency requiredCurrency, float price)
            : base(id, productConfig, rewardsKey, requiredCurrency, price)
        {
        }

        public override string GetLocalizedTitle() => LocalizationKeys.GeneralSpinTokens.Localized;

        /// <summary>
        /// Tops the player up to the token maximum: amount = TOKEN_MAX_AMOUNT minus the tokens
        /// currently held. If the maximum were 5 and the player held 2, the reward would be 3
        /// tokens. Each read builds a new single-item list from the current balance.
        /// </summary>
        public override List<Reward> Rewards 
        {
            get 
            {
                var playerData = playerDataServiceReference.Reference.PlayerData;
                int amount = Pelsara.Metagame.SpinTokenService.TOKEN_MAX_AMOUNT - playerData.SpinTokens.Amount;
                Reward reward = rewardFactoryServiceReference.Reference.GetReward(RewardTypes.SpinToken, LaneRacers.Metagame.RewardWheel.RewardConfig.SpinToken, amount);
                var list = new List<Reward>() { reward };
                return list;
            } 
        }
    }
}
