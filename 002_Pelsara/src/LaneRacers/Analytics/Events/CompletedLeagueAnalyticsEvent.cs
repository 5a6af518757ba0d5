/*
 * Reports a completed league to Flurry, identified by its LeagueID.
 */
using Pelsara.LaneRacers.Analytics.Data;
using Pelsara.LaneRacers.Database.Leagues;

namespace Pelsara.LaneRacers.Analytics.Events
{
    public class CompletedLeagueAnalyticsEvent : BaseAnalyticsEvent
    {
        #region Nested Type: ParametersID

        private class ParametersID
        {
            public const string ID = "ID";
        }

        #endregion

        #region Fields

        /**************************************************/
        private const string EVENT_ID = "CompletedLeague";

        /**************************************************/
        private AnalyticsProviderType[] trackProviders;

        #endregion

        #region Constructors

        /**************************************************/
        public CompletedLeagueAnalyticsEvent(LeagueID leagueID)
        {
            // The league id is stored as its ToString text under the "ID" key.
            SetParamenterValue(ParametersID.ID, leagueID);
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
            // Only providers whose type is Flurry receive the event. The value is a constant, so
            // every instance goes to the same providers.
            get { return AnalyticsProviderType.Flurry;}
        }

        #endregion
    }
}
