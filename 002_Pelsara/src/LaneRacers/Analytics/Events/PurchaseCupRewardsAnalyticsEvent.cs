/*
 * Records a cup-reward purchase as an item count and a cost, both taken exactly as the caller
 * passes them; the event keeps no other state.
 */
using Pelsara.LaneRacers.Analytics.Data;
using Pelsara.LaneRacers.Analytics;
using Pelsara.LaneRacers.StateMachine.Game;

namespace Pelsara.LaneRacers.Analytics.Events
{
    public class PurchaseCupRewardsAnalyticsEvent : BaseAnalyticsEvent
    {
        const string EVENT_ID = "PurchaseCupRewards";

        public PurchaseCupRewardsAnalyticsEvent(int targetRewardCount, int targetCost)
        {
            SetParamenterValue(ParametersID.NUM_ITEMS_PURCHASED, targetRewardCount);
            // The cost is stored as the raw integer passed in, with no currency attached to it.
            SetParamenterValue(ParametersID.COST, targetCost);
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
            public const string NUM_ITEMS_PURCHASED = "NumItemsPurchased";
            public const string COST = "Cost";
        }
    }

}
