/*
 * Plays pooled effects on a vehicle's visual transforms while one configured ability is active.
 * Setup creates the list and subscribes to the vehicle's ability-state events. An Active state for
 * the matching ability spawns one effect for each transform of transformType. Any other state for
 * that ability stops and forgets every effect spawned so far.
 */
using System.Collections.Generic;
using Pelsara.LaneRacers.Effects;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.Abilities;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    public class AbilityEffectVisuals : BaseVehicleController
    {
        [SerializeField]
        private EffectPoolType effectType;
        [SerializeField]
        private VisualsTransformType transformType;
        [SerializeField]
        private VehicleAbilityType abilityType;

        private List<EffectController> activeEffects;

        public override void Setup(Vehicle vehicle)
        {
            base.Setup(vehicle);
            activeEffects = new List<EffectController>();
            Vehicle.Dispatcher.Listen<AbilityStateChangeEvent>(OnAbilityChangeEvent);
        }

        /// <summary>
        /// Events for other abilities are ignored, and every non-Active state of this ability
        /// counts as a stop.
        /// </summary>
        private void OnAbilityChangeEvent(AbilityStateChangeEvent data)
        {
            if (data.AbilityType != abilityType)
            {
                return;
            }

            if (data.AbilityState == AbilityState.Active)
            {
                StartEffect();
            }
            else
            {
                StopEffect();
            }
        }

        /// <summary>
        /// Effects are added rather than replaced, so two Active events in a row keep both sets in
        /// the list until the next stop.
        /// </summary>
        private void StartEffect()
        {
            List<Transform> transforms = Vehicle.VisualsController.GetTransforms(transformType);
            for (int i = 0; i < transforms.Count; i++)
            {
                EffectController effect = SimplePool.SpawnType<EffectPoolType>(effectType).GetComponent<EffectController>();
                effect.Play(transforms[i].gameObject);
                activeEffects.Add(effect);
            }
        }

        private void StopEffect()
        {
            // Each effect gets Stop(false) before the list is cleared, so a later stop does not
            // reach them again.
            for (int i = 0; i < activeEffects.Count; i++)
            {
                activeEffects[i].Stop(false);
            }
            activeEffects.Clear();
        }
    }
}
