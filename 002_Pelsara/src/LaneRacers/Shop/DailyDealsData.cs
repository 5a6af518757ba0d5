/*
 * Holds one reward's type, config, amount and preselected item so it can be rebuilt later.
 */
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.RewardWheel;

namespace Pelsara.LaneRacers.Shop
{
    public class DailyDealsData
    {
        public RewardTypes RewardType;
        public RewardConfig Config;
        public int Amount;
        public ICollectableConfig PreselectedItem;
    }
}
