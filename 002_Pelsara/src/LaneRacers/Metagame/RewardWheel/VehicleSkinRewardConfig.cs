/*
 * Collectable reward config that reports the VehicleSkinCard type; it has no CreateAssetMenu
 * attribute.
 */
using Pelsara.LaneRacers.Metagame.RewardWheel;
using Pelsara.LaneRacers.Sheets;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.RewardWheel
{
    public class VehicleSkinRewardConfig : CollectableRewardConfig
    {
        public override Metagame.RewardTypes RewardType => Metagame.RewardTypes.VehicleSkinCard;
    }
}
