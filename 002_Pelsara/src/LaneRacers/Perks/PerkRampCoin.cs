/*
 * Pays coins on every ramp hit, with no landing check. It dispatches a CoinPickupEvent worth the
 * perk's integer value and plays a pooled coin effect on the body renderer. Pickup audio plays
 * only for the player's vehicle.
 */
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Stats;
using Pelsara.LaneRacers.Effects;
using Pelsara.Pooling;

namespace Pelsara.LaneRacers.Perks
{
  public class PerkRampCoin : PerkAbility
  {
    public override void Initialize(Perk perk, Vehicle vehicle)
		{
			base.Initialize(perk, vehicle);

			vehicle.Dispatcher.Listen<VehicleHitRampEvent>(OnHitRamp);
    }

    void OnHitRamp(VehicleHitRampEvent obj)
    {
      // The dispatched event carries the amount; the effect and audio below are presentation only.
      Vehicle.Dispatcher.Dispatch(this, new CoinPickupEvent() { Amount = this.Perk.IntegerValue() });
      var coinPickup = SimplePool.SpawnType(EffectPoolType.CoinPickupEffect).GetComponent<AnimationEffectController>();
      coinPickup.Play(Vehicle.VisualsController.GetBodyRenderer().gameObject);

      if (Vehicle.IsPlayer())
      {
        Vehicle.PlayCoinPickupAudio();
      }
  }
  }
}
