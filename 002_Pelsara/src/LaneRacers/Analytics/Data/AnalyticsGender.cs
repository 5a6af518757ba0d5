/*
 * Gender values for analytics: male or female.
 */
namespace Pelsara.LaneRacers.Analytics.Data
{
	public enum AnalyticsGender
	{
		Male,
		Female
	}
}
