/*
 * Fills the daily currency report with the soft currency type and the player's soft currency
 * amount at construction.
 */
using Pelsara.LaneRacers.Shop;

namespace Pelsara.LaneRacers.Analytics.Events
{
	public class DailyReportOfSoftCurrencyAnalyticsEvent : DailyReportOfCurrencyAnalyticsEvent
	{
		#region Constructors

		/**************************************************/
		public DailyReportOfSoftCurrencyAnalyticsEvent()
		{
			SetParamenterValue(ParametersID.CURRENCY, RequiredCurrency.Soft);
			SetParamenterValue(ParametersID.AMOUNT, playerDataService.Reference.PlayerData.SoftCurrency.Amount);
		}

		#endregion
	
	}
}
