/*
 * Reward config that reports the SoftCurrency type, with no create-menu entry.
 */
using Pelsara.LaneRacers.Metagame.RewardWheel;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Rewards
{
    public class TutorialCurrencyRewardConfig : RewardConfig
    {
        public override RewardTypes RewardType => RewardTypes.SoftCurrency;
    }
}
