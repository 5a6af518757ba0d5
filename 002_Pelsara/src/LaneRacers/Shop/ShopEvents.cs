/*
 * Groups shop event types as nested classes.
 */
using Pelsara.LaneRacers.Metagame.Rewards;
using UnityEngine.Purchasing;

namespace Pelsara.LaneRacers.Shop
{
    public class ShopEvents
    {
        /// <summary>
        /// Reports an in-app purchase with both the shop item and the Unity Purchasing product, set
        /// only through its constructor.
        /// </summary>
        public class OnIAPPurchaseSuccessfullEvent
        {
            public ShopItem ShopItem { get; private set; }
            public Product Product { get; private set; }

            public OnIAPPurchaseSuccessfullEvent(ShopItem targetShopItem, Product targetProduct)
            {
                ShopItem = targetShopItem;
                Product = targetProduct;
            }
        }
    }
}
