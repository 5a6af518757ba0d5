/*
 * Wraps one successful in-app purchase. The constructor keeps the shop item and the store product
 * for the two read-only properties. It also copies the item's ID, its GetLocalizedPrice result and
 * its Price into named parameters. The analytics service builds one for each in-app purchase
 * success event, passing that event's item and product.
 */
using Pelsara.LaneRacers.Analytics.Data;
using Pelsara.LaneRacers.Analytics;
using Pelsara.LaneRacers.Shop;

namespace Pelsara.LaneRacers.Analytics.Events
{
    using UnityEngine.Purchasing;
    /// <summary>
    /// Sent to both Seltalio and Flurry, and typed as a purchase so providers can treat it as
    /// revenue rather than a plain event.
    /// </summary>
    public class IAPAnalyticsEvent : BaseAnalyticsEvent
    {

        /// <summary>
        /// This is the Unity Purchasing product for the purchase; it is exposed through the Product
        /// property and is not written into any parameter.
        /// </summary>
        Product product;
        ShopItem shopItem;
        const string EVENT_ID = "IAPEvent";

        public IAPAnalyticsEvent(ShopItem targetShopItem, Product targetProduct)
        {
            // Both references are kept only for the properties; the parameters below hold values
            // read from the shop item when the event is built.
            shopItem = targetShopItem;
            product = targetProduct;

            SetParamenterValue(ParametersID.PRODUCT, shopItem.Id);
            SetParamenterValue(ParametersID.COST_IN_USD, shopItem.GetLocalizedPrice());
            SetParamenterValue(ParametersID.COST, shopItem.Price);
        }

        public Product Product
        {
            get
            {
                return product;
            }
        }

        public ShopItem ShopItem
        {
            get
            {
                return shopItem;
            }
        }

        public override AnalyticsProviderType TrackProviders
        {
            get
            {
                return AnalyticsProviderType.Seltalio | AnalyticsProviderType.Flurry;
            }
        }

        public override string EventID
        {
            get
            {
                return EVENT_ID;
            }
        }

        public override AnalyticsEventType EventType
        {
            get
            {
                return AnalyticsEventType.Purchase;
            }
        }

        class ParametersID
        {
            public const string PRODUCT = "Product";
            public const string COST = "Cost";
            public const string COST_IN_USD = "CostInUSD";
        }
    }

}
