/*
 * Fills the daily currency report with the hard currency type and the player's hard currency
 * amount at construction.
 */
using Pelsara.LaneRacers.Shop;

namespace Pelsara.LaneRacers.Analytics.Events
{
	public class DailyReportOfHardCurrencyAnalyticsEvent : DailyReportOfCurrencyAnalyticsEvent
	{
		#region Constructors

		/**************************************************/
		public DailyReportOfHardCurrencyAnalyticsEvent()
		{
			SetParamenterValue(ParametersID.CURRENCY, RequiredCurrency.Hard);
			SetParamenterValue(ParametersID.AMOUNT, playerDataService.Reference.PlayerData.HardCurrency.Amount);
		}

		#endregion
	}
}
