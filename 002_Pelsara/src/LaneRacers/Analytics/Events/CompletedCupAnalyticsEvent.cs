/*
 * Reports a completed cup to Flurry, with the cup config's ID as the milestone parameter.
 */
using Pelsara.LaneRacers.Analytics.Data;
using Pelsara.LaneRacers.Metagame.Cups;

namespace Pelsara.LaneRacers.Analytics.Events
{
    public class CompletedCupAnalyticsEvent : BaseAnalyticsEvent
    {
        #region Nested Type: ParametersID

        private class ParametersID
        {
            public const string MILESTONE = "Milestone";
        }

        #endregion

        #region Fields

        /**************************************************/
        private const string EVENT_ID = "CompletedCup";

        #endregion

        #region Constructors

        /**************************************************/
        public CompletedCupAnalyticsEvent(ICupConfig targetICupConfig)
        {
            // The ID is stored through ToString, like every parameter value.
            SetParamenterValue(ParametersID.MILESTONE, targetICupConfig.ID);
        }

        #endregion

        #region Properties

        /**************************************************/
        public override string EventID
        {
            get { return EVENT_ID; }
        }

        /**************************************************/
        public override AnalyticsProviderType TrackProviders
        {
            // Flurry is the only provider flag, so other providers never receive this event.
            get { return AnalyticsProviderType.Flurry; }
        }

        #endregion
    }
}
