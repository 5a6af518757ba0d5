/*
 * Slows a vehicle for a set time. Start lowers MovementSpeed with one modifier, plays the brake
 * and hit animations, pushes a brake camera config and a shake, then starts a timed routine that
 * calls Stop. Stop removes that same modifier and pops the camera config. Restart only renews the
 * timer and the shake, so the modifier and camera config from Start stay in place.
 */
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.Camera;
using Pelsara.LaneRacers.Gameplay.Stats;
using System.Collections;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
    public class BrakeAbility : VehicleAbility
    {
        /// <summary>
        /// Speed reduction and the seconds before Stop, fixed per instance by the constructor; the
        /// obstacle and oilslick factories fill them from different stats.
        /// </summary>
        private float brakeValue;
        private float brakeDuration;
        /// <summary>
        /// The single modifier instance that Start adds and Stop removes; it holds the negated
        /// brake value, so a brakeValue of 3 is stored as -3.
        /// </summary>
        private StatModifierValue breakModifier;

        private float CAM_SHAKE_STRENGH = 0.5f;
        private float CAM_SHAKE_DURATION = 0.33f;
        private float CAM_SHAKE_SPEED = 10f;

        public BrakeAbility(Vehicle vehicle, VehicleAbilityController controller, float brakeValue, float brakeDuration) : base(vehicle, 1)
        {
            this.brakeValue = brakeValue;
            this.brakeDuration = brakeDuration;
            breakModifier = new StatModifierValue(-brakeValue);
        }

        public override void Start()
        {
            base.Start();

            // Start modifer
            breakModifier.Value = -brakeValue;
            vehicle.StatsContainer.GetStats(StatsType.MovementSpeed).AddModifier(breakModifier, true);

            // Setup animation
            vehicle.AnimationController.PlayBrake();

            // Play hit visual
            vehicle.Character.AnimationController.PlayHit(CharacterAnimationController.AnimationHitType.Slowing);

            // Setup camera
            vehicle.DispatchCameraOperatorAddToStackEvent(CameraConfig.BreakCameraConfig);
            vehicle.Dispatcher.Dispatch(this, new CameraShakeEvent(CAM_SHAKE_STRENGH, CAM_SHAKE_SPEED, CAM_SHAKE_DURATION));

            // Start break enumerator
            StartAbilityRoutine(BreakAbilityEnumerator());

            PlaySound(DeploySound, vehicle.AbilityAudioPlayer);
        }

        public override void Restart()
        { 
            // Restart adds no second speed modifier and pushes no second camera config; it only
            // swaps the timer routine and repeats the shake.
            ResetAbilityRoutine();
            StartAbilityRoutine(BreakAbilityEnumerator());
            vehicle.Dispatcher.Dispatch(this, new CameraShakeEvent(CAM_SHAKE_STRENGH, CAM_SHAKE_SPEED, CAM_SHAKE_DURATION));
        }

        private IEnumerator BreakAbilityEnumerator()
        {
            // Stop runs once brakeDuration seconds have passed since this routine began.
            yield return new WaitForSeconds(brakeDuration);
            Stop();
        }

        public override void Stop()
        {
            base.Stop();

            // Stop modifier
            vehicle.StatsContainer.GetStats(StatsType.MovementSpeed).RemoveModifier(breakModifier);

            // Stop visual
            vehicle.DispatchCameraOperatorRemoveFromStackEvent(CameraConfig.BreakCameraConfig);
        }
    }
}
