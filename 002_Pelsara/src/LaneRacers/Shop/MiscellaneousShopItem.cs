/*
 * Abstract ShopItem base for miscellaneous items that adds nothing and passes every constructor
 * argument to ShopItem.
 */
using Pelsara.LaneRacers.Store;

namespace Pelsara.LaneRacers.Shop
{
    public abstract class MiscellaneousShopItem : ShopItem
    {
        protected MiscellaneousShopItem(string id, ProductConfig productConfig, string rewardsKey, RequiredCurrency requiredCurrency, float price) : base(id, productConfig, rewardsKey, requiredCurrency, price) { }
    }
}
