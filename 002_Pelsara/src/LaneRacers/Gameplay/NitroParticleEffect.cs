/*
 * Shows boost particles on a vehicle: start effects and tracked looping effects when it activates,
 * stop effects when it deactivates. Ability-state events from the vehicle's dispatcher drive
 * Activate and Deactivate. Preview reuses the same path with a separate loop prefab. When
 * simulateEmission is set, LateUpdate scales each looping effect's emission by how far the vehicle
 * moved. The component's enabled flag gates LateUpdate, so it is on only while effects are active
 * with emission simulation.
 */
using System.Collections.Generic;
using Pelsara.LaneRacers.Effects;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.Abilities;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    public class NitroParticleEffect : VehicleEffect, IEffectPreview
    {

        [Header("Visuals")]
        [SerializeField]
        private EffectController startEffect;
        [SerializeField]
        private EffectController loopEffect;
        [SerializeField]
        private EffectController stopEffect;
        [SerializeField]
        private bool setToVehicleRoot;
        [SerializeField]
        private VisualsTransformType transformType;

        [Header("Preview")]
        [SerializeField]
        private bool canPreview = true;
        [SerializeField]
        private EffectController previewLoopEffect;

        [Header("Simulation")]
        [SerializeField]
        private bool allBoostTypes;
        [SerializeField]
        private bool playerOnly;
        [SerializeField]
        private bool simulateEmission;
        [SerializeField]
        private float emissionMultiplier;

        private bool isEffectActive;
        private List<Transform> transforms;
        private List<EffectController> loopingEffects;


        public override void Setup(Vehicle vehicle)
        {
            base.Setup(vehicle);
            InitializeTransforms();
            loopingEffects = new List<EffectController>();
            vehicle.Dispatcher.Listen<AbilityStateChangeEvent>(OnAbilityStateChanged);
            // Starts disabled so LateUpdate does not run before any boost.
            enabled = false;
        }

        private void InitializeTransforms()
        {
            if (setToVehicleRoot)
            {
                // With setToVehicleRoot the effects attach to the vehicle root as the single
                // target; otherwise they attach to every transform of transformType.
                transforms = new List<Transform> { Vehicle.transform };
            }
            else
            {
                transforms = Vehicle.VisualsController.GetTransforms(transformType);
            }
        }

        private void OnAbilityStateChanged(AbilityStateChangeEvent data)
        {
            bool isNitro = data.AbilityType == VehicleAbilityType.NitroBoost;
            bool isTrack = data.AbilityType == VehicleAbilityType.TrackBoost;

            // Without allBoostTypes only NitroBoost passes; with it, NitroBoost and TrackBoost
            // both pass and every other ability is ignored.
            if ((!isNitro && !allBoostTypes) || (allBoostTypes && !isTrack && !isNitro))
            {
                return;
            }

            if (data.AbilityState == AbilityState.Active)
            {
                Activate();
            }
            else if (isEffectActive)
            {
                Deactivate();
            }
        }

        public void Activate()
        {
            Activate(loopEffect);
        }

        private void Activate(EffectController loopEffect)
        {
            // For non-player vehicles with playerOnly set, nothing spawns and isEffectActive stays
            // false.
            if (playerOnly && !Vehicle.IsPlayer())
            {
                return;
            }

            for (int i = 0; i < transforms.Count; i++)
            {
                if (startEffect != null)
                {
                    StartEffect(transforms[i], startEffect);
                }

                if (loopEffect != null)
                {
                    StartLoopEffect(transforms[i], loopEffect);
                }
            }

            isEffectActive = true;
            // LateUpdate runs only when emission is simulated.
            enabled = simulateEmission;
        }

        /// <summary>
        /// Start and stop effects are not kept, so Deactivate never stops them.
        /// </summary>
        private EffectController StartEffect(Transform target, EffectController prefab)
        {
            EffectController effect = SimplePool.Spawn(prefab);
            effect.Play(target.gameObject);
            return effect;
        }

        private EffectController StartLoopEffect(Transform target, EffectController prefab)
        {
            EffectController loopingEffect = StartEffect(target, prefab);
            loopingEffects.Add(loopingEffect);

            // Emission is set at spawn so it matches movement before the first LateUpdate.
            if (simulateEmission)
            {
                UpdateEmissionMultiplier(loopingEffect);
            }

            return loopingEffect;
        }

        private void LateUpdate()
        {
            if (!simulateEmission)
            {
                return;
            }

            for (int i = 0; i < loopingEffects.Count; i++)
            {
                UpdateEmissionMultiplier(loopingEffects[i]);
            }
        }

        private void UpdateEmissionMultiplier(EffectController controller)
        {
            // Example: a position delta of length 0.5 with emissionMultiplier 4 sets a multiplier
            // of 2, and a vehicle that did not move gives 0.
            controller.SetEmissionMultiplier(Vehicle.PositionController.PositionDelta.magnitude * emissionMultiplier);
        }

        public override void Deactivate(bool instant = false)
        {
            for (int i = 0; i < loopingEffects.Count; i++)
            {
                loopingEffects[i].Stop(false);
            }
            loopingEffects.Clear();

            // An instant deactivation skips the stop effects, as happens on destroy through the
            // base class.
            if (!instant)
            {
                for (int i = 0; i < transforms.Count; i++)
                {
                    if (stopEffect != null)
                    {
                        StartEffect(transforms[i], stopEffect);
                    }
                }
            }

            isEffectActive = false;
            enabled = false;
        }

        public void Preview()
        {
            if (!canPreview)
            {
                return;
            }

            // Preview takes the same path, so playerOnly still applies, and a null
            // previewLoopEffect plays only the start effects.
            Activate(previewLoopEffect);
        }
    }
}
