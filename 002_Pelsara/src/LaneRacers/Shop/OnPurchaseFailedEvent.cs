/*
 * Message with readonly fields, set by its constructor, that pairs the shop item whose purchase
 * failed with the Unity Purchasing failure reason.
 */
using UnityEngine.Purchasing;

namespace Pelsara.LaneRacers.Shop
{
    public class OnPurchaseFailedEvent
    {
        public readonly ShopItem ShopItem;
        public readonly PurchaseFailureReason FailureReason;

        public OnPurchaseFailedEvent(ShopItem shopItem, PurchaseFailureReason failureReason)
        {
            this.ShopItem = shopItem;
            this.FailureReason = failureReason;
        }
    }
}
