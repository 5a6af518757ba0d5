/*
 * Abstract RewardConfig with no members; the collectable reward configs derive from it.
 */
using Pelsara.LaneRacers.Metagame.RewardWheel;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.RewardWheel
{
    public abstract class CollectableRewardConfig : RewardConfig
    {
    }
}
