/*
 * While active, casts ahead every frame for obstacles or vehicles in the current lane. It adds a
 * RamSpeed boost to MovementSpeed while something is near and removes the boost when nothing is.
 * Start subscribes to obstacle and vehicle hit events, which play the charge animation and sound;
 * destroyed obstacles also shake the player's camera, and vehicles that are not behind receive a
 * ram event. The routine ends after RamDuration, but never while the boost is on. Stop
 * unsubscribes and removes any boost.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Time;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Effects;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.Stats;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
    public class RamAbility : VehicleAbility
    {
        /// <summary>
        /// One caster shared by every RamAbility; RaycastForObstacle sets its RayOffset before each
        /// cast, so the offset left by the previous call is always replaced.
        /// </summary>
        private static readonly BlockTrackCaster RAYCASTER = new BlockTrackCaster(10f, new Vector3(0, 0.5f, 0), Layers.OBSTACLE_MASK | Layers.VEHICLE_MASK);

        [Inject]
        private RaceController raceController;

        [Inject]
        private ITimeScaleController timeScaleController;

        [Inject]
        private IEventTracker eventTracker;

        /// <summary>
        /// Non-null only while the ram boost is applied; StopRammingSpeed sets it back to null.
        /// </summary>
        private IStatModifier speedModifier;
        private bool isBoostActive;

        private DronesEffectController pooledEffects;
        private float CAM_SHAKE_STRENGH = 1.5f;
        private float CAM_SHAKE_DURATION = 0.33f;
        private float CAM_SHAKE_SPEED = 10f;

        public RamAbility(Vehicle vehicle) : base(vehicle, 0)
        {
            ServiceInjector.InjectInto(this);
            IsInstantAbility = false;
        }

        public override void Start()
        {
            base.Start();

            vehicle.AnimationController.PlayActivateBull();
            vehicle.Dispatcher.Listen<VehicleObstacleHitEvent>(OnVehicleHitObstacle);
            vehicle.Dispatcher.Listen<VehicleHitEvent>(OnHitOtherVehicle);
            StartAbilityRoutine(RamEnumerator());

            PlaySound(DeploySound, vehicle.AbilityAudioPlayer);
        }

        private void OnVehicleHitObstacle(VehicleObstacleHitEvent data)
        {
            // The shake happens only for destroyed obstacles on the player vehicle, while the
            // animation and sound below play on every obstacle hit event.
            if (data.CollisionType == ObstacleCollisionType.Destroyed && vehicle.IsPlayer())
            {
                vehicle.Dispatcher.Dispatch(this, new CameraShakeEvent(CAM_SHAKE_STRENGH, CAM_SHAKE_SPEED, CAM_SHAKE_DURATION));
            }

            vehicle.AnimationController.PlayBullCharge();
            PlaySound(ImpactSound, vehicle.AbilityAudioPlayer);
        }

        private void OnHitOtherVehicle(VehicleHitEvent data)
        {
            // Don't allow ramming into vehicles behind you. No quick reflexes man...
            if (data.Other.PositionController.RaceDistance < vehicle.PositionController.RaceDistance)
            {
                // Equal race distance does not return, so a vehicle exactly level with this one is
                // still rammed.
                return;
            }

            // Dispatch event
            data.Other.Dispatcher.Dispatch(this, new VehicleHitRamEvent() { Owner = vehicle });

            // Play visual
            vehicle.AnimationController.PlayBullCharge();
            vehicle.Character.AnimationController.PlayCheer();
            PlaySound(ImpactSound, vehicle.AbilityAudioPlayer);

            // Dispatch ability hit event
            vehicle.Dispatcher.Dispatch(this, new AbilityHitEvent(data.Other, VehicleAbilityType.Ram));
        }

        private IEnumerator RamEnumerator()
        {
            var duration = vehicle.StatsContainer[StatsType.RamDuration];
            var distance = vehicle.StatsContainer[StatsType.RamDistance];

            // The loop keeps running past RamDuration while the boost is active, so the ability
            // ends on the first frame after the duration in which nothing is near. Duration and
            // distance are re-read each frame.
            for (float elapsed = 0; elapsed < duration.CurrentValue || isBoostActive; elapsed += Time.deltaTime)
            {
                bool obstacleNear = RaycastForObstacle(distance.CurrentValue);

                // Activate boost
                if (obstacleNear && !isBoostActive)
                {
                    // The boost is added only when the state changes from nothing near to
                    // something near, and removed on the reverse change, so it never stacks.
                    isBoostActive = true;

                    StartRammingSpeed();
                }

                // Deactivate boost
                if (!obstacleNear && isBoostActive)
                {
                    isBoostActive = false;

                    StopRammingSpeed();
                }

                yield return null;
            }

            Stop();
        }

        private bool RaycastForObstacle(float rayLength)
        {
            var track = vehicle.PositionController.CurrentTrack;
            var lane = vehicle.PositionController.CurrentLane;
            bool isTravelingForward = vehicle.PositionController.IsTravelingForward;
            float distance = vehicle.PositionController.CurrentDistance;
            // The current distance goes through the track's projection from the center lane to
            // this lane before the cast.
            distance = track.GetProjectedDistance(distance, isTravelingForward, TrackLane.Center, lane);

            RAYCASTER.RayOffset = Vector3.up * (vehicle.HeightController.GroundHeight + 0.5f);
            var hits = RAYCASTER.LineCast(track, lane, isTravelingForward, distance, rayLength);
            // Only the first hit is checked; if its rigidbody is tagged Slope the result is false,
            // even when later hits exist.
            if (hits.Count != 0)
            {
                // Ignore slopes
                if (!hits[0].rigidbody.CompareTag("Slope"))
                {
                    return true;
                }
            }
            return false;
        }

        private void StartRammingSpeed()
        {
            var movmentSpeed = vehicle.StatsContainer[StatsType.MovementSpeed];
            var ramSpeed = vehicle.StatsContainer[StatsType.RamSpeed];
            // A new modifier is created each time from RamSpeed's current value, so each boost
            // uses the stat as it stands when the boost begins.
            speedModifier = new StatModifierValue(ramSpeed.CurrentValue);
            movmentSpeed.AddModifier(speedModifier, true);
        }

        private void StopRammingSpeed()
        {
            var speedStat = vehicle.StatsContainer[StatsType.MovementSpeed];
            // The null check lets both the routine and Stop call this without removing anything
            // twice.
            if (speedModifier != null)
            {
                speedStat.RemoveModifier(speedModifier, true);
            }

            speedModifier = null;
        }

        public override void Stop()
        {
            base.Stop();

            // Stop listening for hits
            vehicle.Dispatcher.Release<VehicleObstacleHitEvent>(this);
            vehicle.Dispatcher.Release<VehicleHitEvent>(this);

            // Remove speed boost
            StopRammingSpeed();
        }
    }
}
