/*
 * Shop item base that carries a ShopItemVisual alongside the data every ShopItem holds.
 */
using Pelsara.LaneRacers.Store;

namespace Pelsara.LaneRacers.Shop
{
    public abstract class BaseCurrencyShopItem : ShopItem
    {
        public ShopItemVisual ShopItemVisual { get; private set; }

        /// <summary>
        /// Forwards all pricing and reward arguments unchanged to ShopItem and stores only the
        /// visual.
        /// </summary>
        public BaseCurrencyShopItem(string id, ProductConfig productConfig, string rewardsKey, RequiredCurrency requiredCurrency,
                                    float price, ShopItemVisual shopItemVisual)
            : base(id, productConfig, rewardsKey, requiredCurrency, price)
        {
            ShopItemVisual = shopItemVisual;
        }
    }
}
