/*
 * Reward config that reports the Vehicle reward type, with no create-menu entry.
 */
using Pelsara.LaneRacers.Metagame.RewardWheel;

namespace Pelsara.LaneRacers.Metagame.Rewards
{
    public class TutorialVehicleRewardConfig : RewardConfig
    {
        public override RewardTypes RewardType => RewardTypes.Vehicle;
    }
}
