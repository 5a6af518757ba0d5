/*
 * Shared base for the daily currency report. Every subclass sends the same event id to Flurry and
 * tells its currencies apart with the Currency parameter, while Amount carries the balance.
 */
using Pelsara.LaneRacers.Analytics.Data;
using Pelsara.LaneRacers.Shop;

namespace Pelsara.LaneRacers.Analytics.Events
{
    public abstract class DailyReportOfCurrencyAnalyticsEvent : BaseAnalyticsEvent
    {
        #region Nested Type: ParametersID

        /// <summary>
        /// Protected so subclasses use the same parameter keys.
        /// </summary>
        protected class ParametersID
        {
            public const string CURRENCY = "Currency";
            public const string AMOUNT = "Amount";
        }

        #endregion
        #region Fields

        /**************************************************/
        private const string EVENT_ID = "Daily Report of Currency";

        #endregion

        #region Constructors

        /**************************************************/
        protected DailyReportOfCurrencyAnalyticsEvent()
        {
        }

        #endregion

        #region Properties

        /**************************************************/
        public override string EventID
        {
            // The id is the same for hard and soft currency, so only the Currency parameter tells
            // the reports apart.
            get { return EVENT_ID; }
        }

        /**************************************************/
        public override AnalyticsProviderType TrackProviders
        {
            get { return AnalyticsProviderType.Flurry; }
        }

        #endregion
    }
}
