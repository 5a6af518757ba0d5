/*
 * Grants a boost after landing from a ramp. Initialize adds the perk's duration, integer and
 * percent values to the three ramp-boost stats, then registers a BoostAbility built on those stat
 * types. A ramp hit sets a flag, and the next grounded state change while the flag is set
 * dispatches that ability's trigger and clears the flag.
 */
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Abilities;
using Pelsara.LaneRacers.Gameplay.Stats;

namespace Pelsara.LaneRacers.Perks
{
	public class PerkBoostOnLand : PerkAbility
	{
		private bool didHitRamp;

		public override void Initialize(Perk perk, Vehicle vehicle)
		{
			base.Initialize(perk, vehicle);
			// The ability is built from these three stat types, so they are filled first.
			vehicle.StatsContainer.AddStats(StatsType.RampBoostDuration, perk.DurationValue());
			vehicle.StatsContainer.AddStats(StatsType.RampBoostValue, perk.IntegerValue());
			vehicle.StatsContainer.AddStats(StatsType.RampBoostAcceleration, perk.PercentValue());

			BoostAbility rampBoost = new BoostAbility(vehicle,
				StatsType.RampBoostDuration,
				StatsType.RampBoostValue,
				StatsType.RampBoostAcceleration
				);

			vehicle.AbilityController.AddAbility(VehicleAbilityType.RampBoost, rampBoost);

			vehicle.Dispatcher.Listen<VehicleHitRampEvent>(OnHitRampEvent);
			vehicle.HeightController.OnGroundStateChanged += OnGroundStateChanged;
		}

		void OnHitRampEvent(VehicleHitRampEvent data)
		{
			didHitRamp = true;
		}

		void OnGroundStateChanged(TrackHeightController trackHeightController)
		{
			// The flag keeps ordinary ground changes from firing the boost, and clearing it limits
			// the boost to one landing per ramp hit.
			if (trackHeightController.IsGrounded && didHitRamp)
			{
				ActivatePerk();
				didHitRamp = false;
			}
		}

		private void ActivatePerk()
		{
			Vehicle.Dispatcher.Dispatch(this, new AbilityTriggerEvent(VehicleAbilityType.RampBoost));
		}
	}
}
