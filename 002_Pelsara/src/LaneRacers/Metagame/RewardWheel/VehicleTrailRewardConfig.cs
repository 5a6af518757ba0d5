/*
 * Collectable reward config that reports the VehicleTrailCard reward type.
 */
namespace Pelsara.LaneRacers.Metagame.RewardWheel
{
    public class VehicleTrailRewardConfig : CollectableRewardConfig
    {
        public override Metagame.RewardTypes RewardType => Metagame.RewardTypes.VehicleTrailCard;
    }
}
