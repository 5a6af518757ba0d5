/*
 * Message carrying, in a readonly field, the shop item that was purchased.
 */
namespace Pelsara.LaneRacers.Shop
{
    public class OnPurchaseSuccessEvent
    {
        public readonly ShopItem ShopItem;

        public OnPurchaseSuccessEvent(ShopItem shopItem)
        {
            this.ShopItem = shopItem;
        }
    }
}
