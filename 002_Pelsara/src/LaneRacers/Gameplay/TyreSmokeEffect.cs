/*
 * Spawns pooled smoke effects at the rear wheels in response to vehicle events. Setup looks up
 * both rear wheels and subscribes to lane-change state entries, the idle state's exit and boost
 * ability events, and OnDestroy removes the same subscriptions. Each effect is spawned and played
 * at a wheel but not kept, so nothing here stops it.
 */
using Pelsara.LaneRacers.Effects;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.Abilities;
using Pelsara.LaneRacers.StateMachine.Vehicle;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    public class TyreSmokeEffect : VehicleEffect
    {
        [SerializeField]
        private EffectController leftTyreSmoke;
        [SerializeField]
        private EffectController rightTyreSmoke;
        [SerializeField]
        private EffectController startTyreSmokeRight;
        [SerializeField]
        private EffectController startTyreSmokeLeft;
        [SerializeField]
        private EffectController boostTyreSmoke;

        private Transform wheelBL;
        private Transform wheelBR;

        public override void Setup(Vehicle vehicle)
        {
            base.Setup(vehicle);
            wheelBL = Vehicle.VisualsController.GetTransform(VisualsTransformType.WheelBL);
            wheelBR = Vehicle.VisualsController.GetTransform(VisualsTransformType.WheelBR);

            // Entering MoveLeftState plays rightTyreSmoke at the back-right wheel, and entering
            // MoveRightState plays leftTyreSmoke at the back-left wheel; the handler names follow
            // the smoke side, not the state.
            Vehicle.StateMachine.GetState<MoveLeftState>().OnEnterEvent += PlayMoveRightSmoke;
            Vehicle.StateMachine.GetState<MoveRightState>().OnEnterEvent += PlayMoveLeftSmoke;
            // Each exit from idle plays the launch smoke pair once.
            Vehicle.StateMachine.GetState<IdleState>().OnExitEvent += PlayerStartTyreSmoke;
            Vehicle.Dispatcher.Listen<AbilityStateChangeEvent>(OnAbilityStateChanged);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Vehicle is unset when Setup never ran, and then no handlers were added.
            if (Vehicle == null)
            {
                return;
            }
            Vehicle.StateMachine.GetState<MoveLeftState>().OnEnterEvent -= PlayMoveRightSmoke;
            Vehicle.StateMachine.GetState<MoveRightState>().OnEnterEvent -= PlayMoveLeftSmoke;
            Vehicle.StateMachine.GetState<IdleState>().OnExitEvent -= PlayerStartTyreSmoke;
            Vehicle.Dispatcher.ReleaseAll(this);
        }

        private void PlayMoveRightSmoke()
        {
            EffectController effect = SimplePool.Spawn(rightTyreSmoke);
            effect.Play(wheelBR.gameObject);
        }

        private void PlayMoveLeftSmoke()
        {
            EffectController effect = SimplePool.Spawn(leftTyreSmoke);
            effect.Play(wheelBL.gameObject);
        }

        private void OnAbilityStateChanged(AbilityStateChangeEvent data)
        {
            // Only the start of a boost plays smoke; its end does nothing here.
            if (data.AbilityState != AbilityState.Active)
            {
                return;
            }
            if (data.AbilityType == VehicleAbilityType.NitroBoost || data.AbilityType == VehicleAbilityType.TrackBoost)
            {
                PlayTyreSmoke();
            }
        }

        /// <summary>
        /// Public entry that plays the boost smoke without an event, with one instance for each
        /// rear wheel.
        /// </summary>
        public void PlayTyreSmoke()
        {
            PlayTyreSmoke(boostTyreSmoke);
        }

        private void PlayerStartTyreSmoke()
        {
            EffectController effect = SimplePool.Spawn(startTyreSmokeLeft);
            effect.Play(wheelBL.gameObject);

            effect = SimplePool.Spawn(startTyreSmokeRight);
            effect.Play(wheelBR.gameObject);
        }

        /// <summary>
        /// Spawns two separate instances from the same prefab, one for each rear wheel.
        /// </summary>
        private void PlayTyreSmoke(EffectController prefab)
        {
            EffectController effect = SimplePool.Spawn(prefab);
            effect.Play(wheelBL.gameObject);

            effect = SimplePool.Spawn(prefab);
            effect.Play(wheelBR.gameObject);
        }
    }
}
