/*
 * Base for purchasable shop entries that holds an id, an optional store product config, a rewards
 * key, a required currency and a fallback price, all set once by the constructor. Price prefers
 * the product config over the stored value. Rewards are fetched lazily from RewardService by key.
 * Subclasses supply the title and may replace pricing or reward lookup.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.Store;
using Pelsara.Localizations;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pelsara.LaneRacers.Shop
{
    public abstract class ShopItem
    {
        public string Id { get; private set; }
        public ProductConfig ProductConfig { get; private set; }
        public string RewardsKey { get; private set; }
        public RequiredCurrency RequiredCurrency { get; private set; }

        private const string FREE_PRICE_KEY = "General.Free";

        /// <summary>
        /// Fallback used only when no ProductConfig is set, e.g. a null config and 50 give a Price
        /// of 50; with a config, the config's own Price is cast to float.
        /// </summary>
        [SerializeField] private float price;
        public float Price => ProductConfig == null ? price : (float)ProductConfig.Price;

        private List<Reward> rewards;
        private ServiceReference<RewardService> rewardsServiceReference = new ServiceReference<RewardService>();

        protected ShopItem(string id, ProductConfig productConfig, string rewardsKey, RequiredCurrency requiredCurrency, float price)
        {
            Id = id;
            ProductConfig = productConfig;
            RewardsKey = rewardsKey;
            RequiredCurrency = requiredCurrency;
            this.price = price;
        }

        /// <summary>
        /// Returns the value of the first reward only; an empty rewards list makes First throw.
        /// </summary>
        public int GetAmount()
        {
            return Rewards.First().Value;
        }

        public virtual string GetLocalizedPrice()
        {
            // Checked before the store product, so a zero price shows the free label even when a
            // store price string exists.
            if (Price == 0)
            {
                return Localization.Localize(FREE_PRICE_KEY, true);
            }

            if (ProductConfig != null && ProductConfig.Product != null)
            {
                // The store's localized string is used only once the product is loaded; otherwise
                // the price falls back to the currency formatting below.
                return ProductConfig.Product.metadata.localizedPriceString;
            }

            // Last resort: formats the numeric price with the required currency's amount key.
            return RequiredCurrency.AmountLocalizationKey.FormatLocalized(Price);
        }

        public virtual List<Reward> Rewards
        {
            get
            {
                // Fetched again from RewardService whenever the cached list is null or empty, so
                // an empty result is never kept.
                if (rewards == null || rewards.Count == 0)
                {
                    rewards = rewardsServiceReference.Reference.GetRewards(RewardsKey);
                }

                return rewards;
            }
        }

        public abstract string GetLocalizedTitle();
    }
}
