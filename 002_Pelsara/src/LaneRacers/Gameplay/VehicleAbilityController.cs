/*
 * Holds one ability per VehicleAbilityType for a vehicle and routes the vehicle's pickup and
 * trigger events to them. A pickup draws one ability by weighting from those not already Ready or
 * Active, gives it a charge and remembers it as the last pickup. A trigger, or StartPickupAbility,
 * then starts or restarts an ability depending on its state. Lookups index the dictionary
 * directly, so every type used must have been added with AddAbility.
 */
using System.Collections.Generic;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.Abilities;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    public class VehicleAbilityController : BaseVehicleController
    {
        private Dictionary<VehicleAbilityType, VehicleAbility> abilities = new Dictionary<VehicleAbilityType, VehicleAbility>();

        /// <summary>
        /// lastAbilityPickup is the most recently granted pickup; lastUsedAbilityPickup is the one
        /// last started through StartPickupAbility.
        /// </summary>
        private VehicleAbilityType? lastAbilityPickup;
        private VehicleAbilityType? lastUsedAbilityPickup;

        #region IVehicleBehaviour

        public override void Setup(Vehicle vehicle)
        {
            base.Setup(vehicle);
            ServiceInjector.InjectInto(this);
            
            vehicle.Dispatcher.Listen<AbilityPickupEvent>(OnAbilityPickupEvent);
            vehicle.Dispatcher.Listen<AbilityTriggerEvent>(OnAbilityTriggerEvent);
            
            lastAbilityPickup = null;
        }
        
        public void AddAbility(VehicleAbilityType type, VehicleAbility ability)
        {
            // A second ability for the same type is ignored, so the first one added is kept.
            if (!abilities.ContainsKey(type))
            {
                abilities.Add(type, ability);
            }
        }

        private void OnAbilityPickupEvent(AbilityPickupEvent data)
        {
            var totalWeighting = 0;
            var candidates = new List<AbilityPickup.VehicleAbilityConfig>();
            for (var i = 0; i < data.Abilities.Length; i++)
            {
                var item = data.Abilities[i];
                // Only abilities that are neither Active nor Ready are drawn, so a pickup never
                // adds a charge to one the vehicle already holds.
                if (!IsAbilityActive(item.ability) && !IsAbilityReady(item.ability))
                {
                    candidates.Add(item);
                    totalWeighting += item.weighting;
                }
            }

            if (candidates.Count == 0)
            {
                return;
            }

            // Weighted draw: with candidate weightings 2 and 3, the total is 5, and a value of 3.1
            // passes the first (3.1 > 2), drops to 1.1 and selects the second. With all weightings
            // at 0, the first candidate is chosen.
            var selected = Random.value * totalWeighting;
            for (var i = 0; i < candidates.Count; i++)
            {
                var item = candidates[i];
                if (selected <= item.weighting)
                {
                    ReadyAbilityPickup(item.ability);
                    break;
                }
                selected -= item.weighting;
            }
        }
        
        private void ReadyAbilityPickup(VehicleAbilityType abilityType)
        {
            // An earlier pickup that is still Ready, and so unused, is reset to its default
            // charges, so only the newest pickup is held.
            if (lastAbilityPickup != null)
            {
                var lastAbility = abilities[lastAbilityPickup.Value];
                if (lastAbility.AbilityState == AbilityState.Ready)
                {
                    lastAbility.ToDefaultState();
                }
            }

            var ability = abilities[abilityType];
            if (ability.AbilityState == AbilityState.InActive)
            {
                ability.AddCharge();
            }
            
            lastAbilityPickup = abilityType;
        }

        private void OnAbilityTriggerEvent(AbilityTriggerEvent data)
        {
            StartAbility(data.AbilityType);
        }

        public void StartAbility(VehicleAbilityType? abilityType)
        {
            if (abilityType == null)
            {
                return;
            }

            var ability = abilities[abilityType.Value];
            // Active abilities go through Restart and Ready ones through Start; an InActive
            // ability is ignored.
            if (ability.AbilityState == AbilityState.Active)
            {
                ability.Restart();
            }
            else if (ability.AbilityState == AbilityState.Ready)
            {
                ability.Start();
            }
        }

        public void StartPickupAbility()
        {
            lastUsedAbilityPickup = lastAbilityPickup;
            StartAbility(lastAbilityPickup);
        }
        
        public void StopAllAbilities()
        {
            foreach (var ability in abilities.Values)
            {
                if (ability.AbilityState == AbilityState.Active)
                {
                    ability.Stop();
                }
            }
        }

        public void StopAbility(VehicleAbilityType abilityType)
        {
            var ability = GetAbility<VehicleAbility>(abilityType);
            if (ability.AbilityState == AbilityState.Active)
            {
                ability.Stop();
            }
        }
        
        public bool IsAnyAbilityReady()
        {
            // True while the last pickup is Ready, or Active with charges still left to spend.
            if (lastAbilityPickup != null && lastAbilityPickup != null)
            {
                var ability = abilities[lastAbilityPickup.Value];
                return ability.AbilityState == AbilityState.Ready || 
                       ability.AbilityState == AbilityState.Active && ability.Charges > 0;
            }

            return false;
        }

        public bool IsAbilityReady(VehicleAbilityType type)
        {
            return abilities[type].AbilityState == AbilityState.Ready;
        }
        
        public bool IsAbilityActive(VehicleAbilityType type)
        {
            return abilities[type].AbilityState == AbilityState.Active;
        }

        public bool LastUsedAbilityPickupInactive()
        {
            // True when no pickup ability has been started yet, or when the last one started is no
            // longer Active.
            if (lastUsedAbilityPickup == null)
            {
                return true;
            }
            
            return abilities[lastUsedAbilityPickup.Value].AbilityState != AbilityState.Active;
        }
        
        public override void OnReset()
        {
            // Active abilities are stopped on reset, which refills their default charges.
            StopAllAbilities();
        }

        #endregion

        public T GetAbility<T>(VehicleAbilityType type) where T : VehicleAbility
        {
            // Throws KeyNotFoundException for a type never added, and InvalidCastException when
            // the ability is not a T.
            var ability = abilities[type];
            return (T) ability;
        }
    }
}
