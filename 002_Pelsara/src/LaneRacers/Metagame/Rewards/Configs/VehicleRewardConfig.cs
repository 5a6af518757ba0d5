/*
 * Reward config that reports the Vehicle reward type, with no create-menu entry.
 */
using Pelsara.LaneRacers.Metagame.RewardWheel;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Rewards.Configs
{
    public class VehicleRewardConfig : RewardConfig
    {
        public override RewardTypes RewardType => RewardTypes.Vehicle;
    }
}
