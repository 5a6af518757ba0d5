/*
 * Refunds nitro charge on full obstacle hits, adding a share of the stat's maximum set by the
 * perk's percent value.
 */
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Stats;

namespace Pelsara.LaneRacers.Perks
{
	public class PerkNitroObstacleCrash : PerkAbility
	{
    public override void Initialize(Perk perk, Vehicle vehicle)
		{
			base.Initialize(perk, vehicle);

			vehicle.Dispatcher.Listen<VehicleObstacleHitEvent>(ObstacleHitEvent);
		}

		private void ObstacleHitEvent(VehicleObstacleHitEvent data)
		{
      if(data.CollisionType == ObstacleCollisionType.FullHit)
      {
        BaseStat nitroBoostProperty = Vehicle.StatsContainer[StatsType.NitroBoostCharge];

        // E.g. a percent value of 0.25 with a maximum of 200 adds 50; other collision types add
        // nothing.
        float amountToAdjust = Perk.PercentValue() * nitroBoostProperty.GetMaxValue();
        nitroBoostProperty.AdjustValue(amountToAdjust);
      }
    }
  }
}
