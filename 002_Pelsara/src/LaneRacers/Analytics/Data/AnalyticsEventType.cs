/*
 * Distinguishes ordinary analytics events from purchase events.
 */
namespace Pelsara.LaneRacers.Analytics.Data
{
	public enum AnalyticsEventType
	{
		Regular,
		Purchase
	}
}
