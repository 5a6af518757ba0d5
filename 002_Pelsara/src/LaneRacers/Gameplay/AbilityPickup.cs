/*
 * Pickup that offers a vehicle a set of candidate abilities chosen by its race position. OnPickup
 * checks the collection rules and a per-vehicle cooldown. It then picks one of six tables, by
 * player or AI and by first, middle or last place, and sends that table in an AbilityPickupEvent
 * on the vehicle's dispatcher. It stamps LastPickupTime and, for the player, spawns a pooled
 * pickup effect. The base OnPickup then hides the visuals, even when collection was refused, but
 * the cooldown return skips it.
 */
using System;
using Pelsara;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Effects;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.Abilities;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    public class AbilityPickup : Pickup
    {
        [Serializable]
        public struct VehicleAbilityConfig
        {
            [SerializeField]
            public VehicleAbilityType ability;

            [SerializeField]
            public int weighting;
        }

        [Inject]
        private RaceController raceController;

        [Header("Player Ablities")]
        [SerializeField]
        private VehicleAbilityConfig[] abilitiesFirst;

        [SerializeField]
        private VehicleAbilityConfig[] abilitiesInBetween;

        [SerializeField]
        private VehicleAbilityConfig[] abilitiesLast;

        [Header("Ai Ablities")]
        [SerializeField]
        private VehicleAbilityConfig[] abilitiesFirstAi;

        [SerializeField]
        private VehicleAbilityConfig[] abilitiesInBetweenAi;

        [SerializeField]
        private VehicleAbilityConfig[] abilitiesLastAi;

        [SerializeField]
        private float pickupDelay = 1f;

        private Effects.AnimationEffectController abilityPickupEffectController;

        protected override void OnPickup(Vehicle vehicle)
        {
            if (vehicle.IsPlayer())
            {
                // The sound plays on every player touch, before collection or the cooldown is
                // checked.
                pickupSound.Play(this);
            }

            if (ShouldCollectPickup(vehicle))
            {
                // Cooldown example: with pickupDelay 1, a last pickup at 10.2 s and a touch at
                // 11.0 s, the gap is 0.8, so the touch is ignored and the visuals stay visible.
                if ((Time.time - vehicle.LastPickupTime) <= pickupDelay)
                {
                    return;
                }

                VehicleAbilityConfig[] selectableAbilities;

                if (vehicle.IsPlayer())
                {
                    selectableAbilities = GetSelectableAbilities(vehicle.RaceController.RacePosition);
                }
                else
                {
                    selectableAbilities = GetSelectableAbilitiesAi(vehicle.RaceController.RacePosition);
                }

                vehicle.Dispatcher.Dispatch(this, new AbilityPickupEvent()
                {
                    Abilities = selectableAbilities
                });

                // Stamped only after a successful dispatch, so refused touches do not restart the
                // cooldown.
                vehicle.LastPickupTime = Time.time;

                if (vehicle.IsPlayer())
                {
                    // The field is overwritten on each player pickup. Only the latest spawned
                    // effect is referenced.
                    abilityPickupEffectController = SimplePool.SpawnType(EffectPoolType.AbilityPickupEffect).GetComponent<Effects.AnimationEffectController>();
                    abilityPickupEffectController.Play(vehicle.VisualsController.GetBodyRenderer().gameObject);
                }
            }

            base.OnPickup(vehicle);
        }

        private VehicleAbilityConfig[] GetSelectableAbilities(int position)
        {
            // First place is checked before last, so in a one-racer race, where position 1 equals
            // Count, the first-place table is used.
            if (position == 1)
            {
                return abilitiesFirst;
            }

            // Hacky way to get racer count
            if (position == raceController.Vehicles.Count)
            {
                return abilitiesLast;
            }

            return abilitiesInBetween;
        }

        private VehicleAbilityConfig[] GetSelectableAbilitiesAi(int position)
        {
            if (position == 1)
            {
                return abilitiesFirstAi;
            }

            // Hacky way to get racer count
            if (position == raceController.Vehicles.Count)
            {
                return abilitiesLastAi;
            }

            return abilitiesInBetweenAi;
        }

        protected override bool ShouldCollectPickup(Vehicle vehicle)
        {
            // Despite its name, abilityIsActive holds whether any ability is ready. Only the
            // player is refused while holding one; AI vehicles can still collect.
            bool abilityIsActive = vehicle.AbilityController.IsAnyAbilityReady();

            // Don't allow the player to store unlimited abilities.
            if (abilityIsActive && vehicle.IsPlayer())
            {
                return false;
            }

            return base.ShouldCollectPickup(vehicle);
        }
    }
}
