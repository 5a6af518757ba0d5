using Pelsara.LaneRacers.Analytics.Data;
using Pelsara.LaneRacers.Shop;

namespace Pelsara.LaneRacers.Analytics.Events
{
	/// <summary>
	/// Shop purchase event for Seltalio, carrying the item id, its price and the currency it
	/// requires.
	/// </summary>
	public class ShopAnalyticsEvent : BaseAnalyticsEvent
	{
		private const string EVENT_ID = "ShopEvent";

		public override string EventID
		{
			get { return EVENT_ID; }
		}

		public override AnalyticsProviderType TrackProviders
		{
			get { return AnalyticsProviderType.Seltalio; }
		}

		/// <summary>
		/// Fields are copied from the item at construction; later changes to the item do not reach
		/// the event.
		/// </summary>
		public ShopAnalyticsEvent(ShopItem targetShopItem)
		{
			SetParamenterValue( ParametersID.PRODUCT, targetShopItem.Id );
			SetParamenterValue( ParametersID.COST, targetShopItem.Price );
			SetParamenterValue( ParametersID.CURRENCY, targetShopItem.RequiredCurrency );
		}

		private class ParametersID
		{
			public const string PRODUCT = "Product";
			public const string COST = "Cost";
			public const string CURRENCY = "Currency";
		}
	}
}
