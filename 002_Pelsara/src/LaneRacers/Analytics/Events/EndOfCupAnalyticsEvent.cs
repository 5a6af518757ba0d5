/*
 * Builds the end-of-cup record in its constructor from three values: the finished cup's ID, the
 * flags-collected amount in the player's saved cup data, and the tier position passed in. The
 * analytics service creates one when a cup-finished event arrives, reading the player's tier
 * position from the competition service at that moment.
 */
using Pelsara.LaneRacers.Analytics.Data;
using Pelsara.LaneRacers.Analytics;
using Pelsara.LaneRacers.Metagame.Cups;

namespace Pelsara.LaneRacers.Analytics.Events
{
    /// <summary>
    /// Reports where a cup ended and how the player placed; only the Seltalio provider receives it.
    /// </summary>
    public class EndOfCupAnalyticsEvent : BaseAnalyticsEvent
    {
        const string EVENT_ID = "EndOfCupEvent";

        public EndOfCupAnalyticsEvent(ICupConfig targetICupConfig, int targetTierPosition)
        {
            SetParamenterValue(ParametersID.CUP_LOCATION, targetICupConfig.ID);
            // This is read from saved player data at construction, so it reflects the flag count
            // at the moment the cup-finished event is handled.
            SetParamenterValue(ParametersID.POINTS_COLLECTED, playerDataService.Reference.PlayerData.CupData.FlagsCollected.Amount);
            SetParamenterValue(ParametersID.LEADERBOARD_POSITION, targetTierPosition);
        }



        public override string EventID
        {
            get
            {
                return EVENT_ID;
            }
        }

        public override AnalyticsProviderType TrackProviders
        {
            get
            {
                return AnalyticsProviderType.Seltalio;
            }
        }

        class ParametersID
        {
            public const string CUP_LOCATION = "CupLocation";
            public const string POINTS_COLLECTED = "PointsCollected";
            public const string LEADERBOARD_POSITION = "LeaderboardPosition";
        }
    }

}
