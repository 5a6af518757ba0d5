/*
 * Reward config asset made from the Rewards/HardCurrencyReward menu; it reports the HardCurrency
 * type and derives from RewardConfig directly.
 */
using Pelsara.LaneRacers.Metagame.RewardWheel;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.RewardWheel
{
    [CreateAssetMenu(menuName = "Rewards/HardCurrencyReward", fileName = "HardCurrencyReward")]
    public class HardCurrencyRewardConfig : RewardConfig
    {
        public override Metagame.RewardTypes RewardType => Metagame.RewardTypes.HardCurrency;
    }
}
