/*
 * Coin pickup. The base first hides the visuals and plays the hit effect. A CoinPickupEvent
 * carrying amount then goes to the vehicle's dispatcher. The pooled coin effect and the coin audio
 * play only for the player.
 */
using Pelsara;
using Pelsara.LaneRacers.Effects;
using Pelsara.LaneRacers.Events;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    public class CoinPickup : Pickup
    {
        [SerializeField]
        private int amount = 10;

        private AnimationEffectController coinPickupEffectController;

        protected override void OnPickup(Vehicle vehicle)
        {
            base.OnPickup(vehicle);

            // Sent for AI vehicles as well as the player. Only the effects below are limited to
            // the player.
            vehicle.Dispatcher.Dispatch(this, new CoinPickupEvent()
            {
                source = this,
                Amount = amount
            });

            if (vehicle.IsPlayer())
            {
                coinPickupEffectController = SimplePool.SpawnType(EffectPoolType.CoinPickupEffect).GetComponent<Effects.AnimationEffectController>();
                coinPickupEffectController.Play(vehicle.VisualsController.GetBodyRenderer().gameObject);
                vehicle.PlayCoinPickupAudio();
            }
        }
    }
}
