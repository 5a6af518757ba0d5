/*
 * Follows the boost-on-land pattern but triggers an area stun. A ramp hit arms a flag, and the
 * next grounded change dispatches an AoeStun trigger and disarms it.
 */
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Abilities;

namespace Pelsara.LaneRacers.Perks
{
	public class PerkStunOnLand : PerkAbility
	{
		private bool didHitRamp;

		public override void Initialize(Perk perk, Vehicle vehicle)
		{
			base.Initialize(perk, vehicle);

			vehicle.Dispatcher.Listen<VehicleHitRampEvent>(OnHitRampEvent);
			vehicle.HeightController.OnGroundStateChanged += OnGroundStateChanged;
		}

		void OnHitRampEvent(VehicleHitRampEvent data)
		{
			didHitRamp = true;
		}

		void OnGroundStateChanged(TrackHeightController trackHeightController)
		{
			// Only a landing that follows a ramp hit fires, once per hit.
			if (trackHeightController.IsGrounded && didHitRamp)
			{
				ActivatePerk();
				didHitRamp = false;
			}
		}

		private void ActivatePerk()
		{
			Vehicle.Dispatcher.Dispatch(this, new AbilityTriggerEvent(VehicleAbilityType.AoeStun));
		}
	}
}
