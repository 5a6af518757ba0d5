/*
 * Reward config asset made from the Rewards/SoftCurrencyReward menu; it reports the SoftCurrency
 * type and derives from RewardConfig directly.
 */
using Pelsara.LaneRacers.Metagame.RewardWheel;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.RewardWheel
{
    [CreateAssetMenu(menuName = "Rewards/SoftCurrencyReward", fileName = "SoftCurrencyReward")]
    public class SoftCurrencyRewardConfig : RewardConfig
    {
        public override Metagame.RewardTypes RewardType => Metagame.RewardTypes.SoftCurrency;
    }
}
