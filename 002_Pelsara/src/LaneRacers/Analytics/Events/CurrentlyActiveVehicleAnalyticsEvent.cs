/*
 * Reports the player's currently selected vehicle to Flurry.
 */
using Pelsara.LaneRacers.Analytics.Data;

namespace Pelsara.LaneRacers.Analytics.Events
{
    public class CurrentlyActiveVehicleAnalyticsEvent : BaseAnalyticsEvent
    {
        #region Nested Type: ParametersID

        private class ParametersID
        {
            public const string VEHICLE_ID = "VehicleID";
        }

        #endregion

        #region Fields

        /**************************************************/
        private const string EVENT_ID = "Currently Active Vehicle";

        #endregion

        #region Constructors

        /**************************************************/
        public CurrentlyActiveVehicleAnalyticsEvent()
        {
            // The value is read once, when the event is built, so it reflects the vehicle selected
            // at construction even if the event is submitted later.
            SetParamenterValue(ParametersID.VEHICLE_ID, playerDataService.Reference.PlayerData.CurrentSelectedVehicle);
        }

        #endregion

        #region Properties

        /**************************************************/
        public override AnalyticsProviderType TrackProviders
        {
            // Flurry is the only provider flag, so other providers never receive this event.
            get { return AnalyticsProviderType.Flurry; }
        }

        /**************************************************/
        public override string EventID
        {
            get { return EVENT_ID; }
        }

        #endregion
    }
}
