/*
 * Draws skid-mark trails under all four wheels for a limited time after a boost starts or the
 * vehicle leaves its idle state. Setup finds the wheels, spawns and parents four pooled trails,
 * and subscribes to ability events and the idle state's exit. Activate switches the trails on and
 * starts a timer routine that calls Deactivate when it ends. While the component is enabled,
 * LateUpdate cuts the marks as soon as the vehicle leaves the ground. OnDestroy returns the trails
 * to the pool and unsubscribes.
 */
using DG.Tweening;
using Pelsara.Framework.Routines;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.Abilities;
using Pelsara.LaneRacers.Graphics;
using Pelsara.LaneRacers.StateMachine.Vehicle;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    public class SkidMarkEffect : VehicleEffect
    {
        private const float BoostSkidMarksDuration = 1.5f;
        private const float LaunchSkidMarksMinDuration = .8f;
        private const float LaunchSkidMarksMaxDuration = 2f;

        private Transform wheelFL;
        private Transform wheelFR;
        private Transform wheelBL;
        private Transform wheelBR;

        /// <summary>
        /// Index order is FL, FR, BL, BR, matching the parenting in InitializeSkidmarks.
        /// </summary>
        private Pelsara.LaneRacers.Graphics.Trail[] skidMarkTrails = new Pelsara.LaneRacers.Graphics.Trail[4];
        private Routine skidMarksActiveRoutine;

        [SerializeField]
        private Pelsara.LaneRacers.Graphics.Trail skidMarkTrailPrefab;

        public override void Setup(Vehicle vehicle)
        {
            base.Setup(vehicle);
            InitializeWheelReferences();
            InitializeSkidmarks();
            Vehicle.Dispatcher.Listen<AbilityStateChangeEvent>(OnAbilityStateChanged);
            Vehicle.StateMachine.GetState<IdleState>().OnExitEvent += OnExitIdleState;
        }

        private void InitializeWheelReferences()
        {
            wheelFL = Vehicle.VisualsController.GetTransform(VisualsTransformType.WheelFL);
            wheelFR = Vehicle.VisualsController.GetTransform(VisualsTransformType.WheelFR);
            wheelBL = Vehicle.VisualsController.GetTransform(VisualsTransformType.WheelBL);
            wheelBR = Vehicle.VisualsController.GetTransform(VisualsTransformType.WheelBR);
        }

        private void InitializeSkidmarks()
        {
            for (int i = 0; i < skidMarkTrails.Length; i++)
            {
                skidMarkTrails[i] = SimplePool.Spawn<Pelsara.LaneRacers.Graphics.Trail>(skidMarkTrailPrefab);
            }

            skidMarkTrails[0].transform.SetParent(wheelFL.transform);
            skidMarkTrails[1].transform.SetParent(wheelFR.transform);
            skidMarkTrails[2].transform.SetParent(wheelBL.transform);
            skidMarkTrails[3].transform.SetParent(wheelBR.transform);
            for (int i = 0; i < skidMarkTrails.Length; i++)
            {
                // Places each trail below its wheel at 80% of the wheel's local height: a wheel at
                // local y 0.5 puts its trail at local y -0.4.
                skidMarkTrails[i].transform.localPosition = Vector3.down * (skidMarkTrails[i].transform.parent.localPosition.y * .8f);
                skidMarkTrails[i].transform.localRotation = Quaternion.identity;
                skidMarkTrails[i].transform.localScale = Vector3.one;
            }
            // Trails start switched off and the component starts disabled.
            Deactivate();
        }

        private void OnAbilityStateChanged(AbilityStateChangeEvent data)
        {
            if (data.AbilityType != VehicleAbilityType.NitroBoost && data.AbilityType != VehicleAbilityType.TrackBoost)
            {
                return;
            }

            if (data.AbilityState == AbilityState.Active)
            {
                Activate(BoostSkidMarksDuration);
            }
            else if (enabled)
            {
                Deactivate();
            }
        }

        private void OnExitIdleState()
        {
            // A launch leaves marks for a random time between 0.8 and 2 seconds.
            Activate(Random.Range(LaunchSkidMarksMinDuration, LaunchSkidMarksMaxDuration));
        }

        public void Activate(float duration, bool overrideSensitivity = false)
        {
            for (int i = 0; i < skidMarkTrails.Length; i++)
            {
                skidMarkTrails[i].OverrideSensitivity(overrideSensitivity);
                skidMarkTrails[i].ActivateTrail(true);
            }
            // Stopping the earlier routine restarts the countdown, so an older timer cannot cut
            // the new activation short.
            StopSkidmarksRoutine();
            skidMarksActiveRoutine = Routine.WaitForSeconds(duration, () =>
            {
                Deactivate();
            });
            // Enabling the component turns on the airborne check in LateUpdate.
            enabled = true;
        }

        private void LateUpdate()
        {
            if (!Vehicle.HeightController.IsGrounded)
            {
                Deactivate();
            }
        }

        public override void Deactivate(bool instant = false)
        {
            StopSkidmarksRoutine();
            // An instant deactivation only stops the timer and disables the component, leaving the
            // trails as they are.
            if (!instant)
            {
                for (int i = 0; i < skidMarkTrails.Length; i++)
                {
                    skidMarkTrails[i].OverrideSensitivity(false);
                    skidMarkTrails[i].ActivateTrail(false);
                }
            }
            enabled = false;
        }

        private void StopSkidmarksRoutine()
        {
            if (skidMarksActiveRoutine != null)
            {
                skidMarksActiveRoutine.Stop();
            }
        }

        protected override void OnDestroy()
        {
            // Base OnDestroy calls Deactivate(true) first, which stops the timer so its callback
            // cannot reach the trail array after it is set to null.
            base.OnDestroy();
            for (int i = 0; i < skidMarkTrails.Length; i++)
            {
                SimplePool.Despawn(skidMarkTrails[i]);
            }
            skidMarkTrails = null;
            // Vehicle is null when Setup never ran, and then there are no subscriptions to remove.
            if (Vehicle != null)
            {
                Vehicle.Dispatcher.ReleaseAll(this);
                Vehicle.StateMachine.GetState<IdleState>().OnExitEvent -= OnExitIdleState;
            }
        }
    }
}
