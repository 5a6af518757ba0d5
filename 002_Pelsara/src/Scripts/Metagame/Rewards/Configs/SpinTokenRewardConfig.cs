/*
 * Reward config that reports the SpinToken reward type, declared in the
 * Scripts.Metagame.Rewards.Configs namespace.
 */
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.RewardWheel;
using UnityEngine;

namespace Scripts.Metagame.Rewards.Configs
{
    public class SpinTokenRewardConfig : RewardConfig
    {
        public override RewardTypes RewardType => RewardTypes.SpinToken;
    }
}
