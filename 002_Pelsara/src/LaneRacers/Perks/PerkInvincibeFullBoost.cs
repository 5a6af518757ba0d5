/*
 * Turns a nitro boost used at full charge into invincibility: on a NitroBoost trigger it reads the
 * charge stat and, at a fraction of 1 or more, dispatches an Invincible trigger through the same
 * dispatcher.
 */
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Abilities;
using Pelsara.LaneRacers.Gameplay.Stats;
using UnityEngine;

namespace Pelsara.LaneRacers.Perks
{
	public class PerkInvincibeFullBoost : PerkAbility
	{
		public override void Initialize(Perk perk, Vehicle vehicle)
		{
			base.Initialize(perk, vehicle);

			vehicle.Dispatcher.Listen<AbilityTriggerEvent>(OnAbilityTriggerEvent);
		}

		private void OnAbilityTriggerEvent(AbilityTriggerEvent data)
		{
      // Other triggers are ignored, including the Invincible one this handler dispatches itself.
      if (data.AbilityType != VehicleAbilityType.NitroBoost)
      {
        return;
      }

      BaseStat nitroBoostProperty = Vehicle.StatsContainer[StatsType.NitroBoostCharge];

      if (nitroBoostProperty.GetCurrentValueFraction() >= 1f)
      {
        Vehicle.Dispatcher.Dispatch(this, new AbilityTriggerEvent(VehicleAbilityType.Invincible));
      }
    }
  }
}
