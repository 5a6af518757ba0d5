/*
 * Flurry event marking a completed tutorial: the constructor stores the given tutorial id under
 * the Level parameter, and the event ID and provider come from fixed constants.
 */
using Pelsara.LaneRacers.Analytics.Data;
using Pelsara.LaneRacers.Tutorials;

namespace Pelsara.LaneRacers.Analytics.Events
{
	public class TutorialCompletedAnalyticsEvent : BaseAnalyticsEvent
	{
		private const string EVENT_ID = "CompletedTutorial";

		public override string EventID
		{
			get { return EVENT_ID; }
		}

		public override AnalyticsProviderType TrackProviders
		{
			get { return AnalyticsProviderType.Flurry; }
		}

		private AnalyticsProviderType[] trackProviders;

		public TutorialCompletedAnalyticsEvent(TutorialId targetTutorialId)
		{
			SetParamenterValue( ParametersID.Level, targetTutorialId );
		}

		private class ParametersID
		{
			public const string Level = "Level";
		}
	}
}
