/*
 * Drives a vehicle's ram visuals. Setup must run before any event arrives: it parents this object
 * under the chosen visuals transform, reads the base ram duration and listens on the vehicle's
 * dispatcher. Activating the ram plays the vehicle's bull animation and the glow trigger, then
 * schedules the deactivate trigger three seconds before the ram ends. Stopping cancels that
 * schedule and plays the bull deactivation. Each destroyed obstacle spawns a pooled particle
 * effect at the visuals transform.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.Abilities;
using Pelsara.LaneRacers.Gameplay.Stats;
using Pelsara.Pooling;
using System.Collections;
using UnityEngine;

namespace Pelsara.LaneRacers.Effects
{
    public class RamEffectController : BaseVehicleController
    {
        const string ACTIVATE_TRIGGER = "Glow";
        const string DEACTIVATE_TRIGGER = "Deactivate";
        /// <summary>
        /// The deactivate trigger fires this many seconds before the ram ends: an 8s ram fires it
        /// after 5s.
        /// </summary>
        const float DEACTIVATE_ANIMATION_DURATION_SECONDS = 3;

        [SerializeField]
        private VisualsTransformType transformType;
        [SerializeField]
        private EffectController particleEffectPrefab;
        
        private Transform targetTransform;
        private Animator animator;
        private float effectDurationSeconds;
        private Coroutine playDeactivateAnimationRoutine;

        public override void Setup(Vehicle vehicle)
        {
            base.Setup(vehicle);

            animator = GetComponent<Animator>();
            BaseStat ramDurationStat = vehicle.StatsContainer[StatsType.RamDuration];
            // The duration is read once at Setup, so later changes to the stat do not change the
            // schedule.
            effectDurationSeconds = ramDurationStat.BaseValue;
            targetTransform = Vehicle.VisualsController.GetTransform(transformType);
            // Passing false keeps the current local position and rotation, now relative to the
            // target transform.
            transform.SetParent(targetTransform, false);

            Vehicle.Dispatcher.Listen<AbilityStateChangeEvent>(OnAbilityStateChanged);
            Vehicle.Dispatcher.Listen<VehicleObstacleHitEvent>(OnObstacleHit);
        }

        private void OnObstacleHit(VehicleObstacleHitEvent data)
        {
            if (data.CollisionType != ObstacleCollisionType.Destroyed)
            {
                return;
            }

            // Spawned with identity rotation and no follow target, so the effect stays where the
            // obstacle was destroyed.
            EffectController particle = SimplePool.Spawn(particleEffectPrefab, targetTransform.position, Quaternion.identity);
            particle.Play();
        }

        private void OnAbilityStateChanged(AbilityStateChangeEvent data)
        {
            // Ignore if the event is not for the ram ability
            if (data.AbilityType != VehicleAbilityType.Ram)
            {
                return;
            }

            if (data.AbilityState == AbilityState.Active)
            {
                OnAbilityActivated();
            }
            else if (data.AbilityState == AbilityState.InActive)
            {
                OnAbilityStopped();
            }
        }

        private void OnAbilityActivated()
        {
            Vehicle.AnimationController.PlayActivateBull();
            animator.SetTrigger(ACTIVATE_TRIGGER);
            // A duration of three seconds or less makes this delay zero or negative.
            float timeUntilPlayDeactivateAnimation = effectDurationSeconds - DEACTIVATE_ANIMATION_DURATION_SECONDS;
            playDeactivateAnimationRoutine = StartCoroutine(PlayDeactivateAnimationAfterDelay(timeUntilPlayDeactivateAnimation));
        }

        private IEnumerator PlayDeactivateAnimationAfterDelay(float timeUntilPlayDeactivateAnimation)
        {
            yield return new WaitForSeconds(timeUntilPlayDeactivateAnimation);
            animator.SetTrigger(DEACTIVATE_TRIGGER);
        }

        /// <summary>
        /// If the ram stops before the scheduled delay ends, the pending deactivate trigger is
        /// cancelled.
        /// </summary>
        private void OnAbilityStopped()
        {
            if (playDeactivateAnimationRoutine != null)
            {
                StopCoroutine(playDeactivateAnimationRoutine);
            }

            Vehicle.AnimationController.PlayDeactivateBull();
        }
    }
}
