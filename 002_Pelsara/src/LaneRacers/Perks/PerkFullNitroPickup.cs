/*
 * Awards coins when the nitro charge stat changes while full, provided the serialized pickupCoins
 * flag is on. Stat changes arrive through the vehicle dispatcher. The award dispatches a
 * CoinPickupEvent and plays a pooled effect on the body renderer. Audio plays only for the
 * player's vehicle.
 */
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Stats;
using Pelsara.LaneRacers.Effects;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.LaneRacers.Perks
{
	public class PerkFullNitroPickup : PerkAbility
	{
		[SerializeField]
		private bool pickupCoins;

		public override void Initialize(Perk perk, Vehicle vehicle)
		{
			base.Initialize(perk, vehicle);

			vehicle.Dispatcher.Listen<OnStatChangedEvent>(OnStatChangedEvent);
		}

		void OnStatChangedEvent(OnStatChangedEvent data)
		{
			if (data.stat.StatType != StatsType.NitroBoostCharge)
			{
				return;
			}

			// Fires on every change event that finds the fraction at or above 1, not only on the
			// change that fills the charge.
			if (data.stat.GetCurrentValueFraction() >= 1f)
			{
				TriggerPickup();
			}
		}

		private void TriggerPickup()
		{
			if (pickupCoins)
			{
				PickupCoins();
			}
		}

		private void PickupCoins()
		{
			Vehicle.Dispatcher.Dispatch(this, new CoinPickupEvent() { Amount = this.Perk.IntegerValue() });
			var coinPickup = SimplePool.SpawnType(EffectPoolType.CoinPickupEffect).GetComponent<AnimationEffectController>();
			coinPickup.Play(Vehicle.VisualsController.GetBodyRenderer().gameObject);

			if (Vehicle.IsPlayer())
			{
				Vehicle.PlayCoinPickupAudio();
			}
		}

		public override string[] TooltipParameters(Perk perk)
		{
			// The single tooltip value is the coin amount, taken from the perk's integer value.
			return new string[] { perk.IntegerValue().ToString() };
		}

	}
}
