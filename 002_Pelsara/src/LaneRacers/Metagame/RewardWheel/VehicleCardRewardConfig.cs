/*
 * Reward config asset made from the Rewards/VehicleCardReward menu; it reports the VehicleCard
 * type and derives from CollectableRewardConfig.
 */
using Pelsara.LaneRacers.Metagame.RewardWheel;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.RewardWheel
{
    [CreateAssetMenu(menuName = "Rewards/VehicleCardReward", fileName = "VehicleCardReward")]
    public class VehicleCardRewardConfig : CollectableRewardConfig
    {
        public override Metagame.RewardTypes RewardType => Metagame.RewardTypes.VehicleCard;
    }
}
