/*
 * Spin-token reward visual whose populate, show and close overrides all do nothing, so this type
 * draws no visual of its own for a spin-token reward.
 */
using Pelsara.Localizations;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.UI.Rewards;
using TMPro;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Rewards
{
    public class SpinTokenRewardVisual : RewardVisual
    {
        public override void Populate(int count, bool instant = false)
        {
        }
        
        public override void Show(bool instant)
        {
        }
        
        public override void Close()
        {
        }
    }
}
