/*
 * Reward config asset made from the Rewards/CustomizationItemReward menu; it reports the
 * CustomizationItem type and derives from CollectableRewardConfig.
 */
using Pelsara.LaneRacers.Metagame.RewardWheel;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.RewardWheel
{
    [CreateAssetMenu(menuName = "Rewards/CustomizationItemReward", fileName = "CustomizationItemReward")]
    public class CustomizationItemRewardConfig : CollectableRewardConfig
    {
        public override Metagame.RewardTypes RewardType => Metagame.RewardTypes.CustomizationItem;
    }
}
