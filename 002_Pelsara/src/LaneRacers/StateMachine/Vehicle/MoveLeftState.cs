/*
 * Drives a vehicle's slide toward the left lane on top of SwitchLaneState's tween. Right input, or
 * a glancing hit in the destination lane, reverses into the right slide; left input retargets
 * position -1; a ramp hit starts a jump. When the tween ends, control returns to forward movement.
 */
using DG.Tweening;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Events;
using UnityEngine;

namespace Pelsara.LaneRacers.StateMachine.Vehicle
{
	/// <summary>
	/// Defines the behaviour of a vehicle that is moving left lane.
	/// </summary>
	public class MoveLeftState : SwitchLaneState
	{
        protected override void EnterState()
        {
            base.EnterState();
            Vehicle.AnimationController.PlayMoveLeft();
            Vehicle.Character.AnimationController.PlayMoveLeft();

            Vehicle.Dispatcher.Listen<VehicleHitRampEvent>(OnHitRamp);
        }

        private void OnHitRamp(VehicleHitRampEvent rampEvent)
        {
            // JumpStartState gets the ramp event before the jump transition fires; the left trick
            // transition is requested right after.
            VehicleStateMachine.GetState<JumpStartState>().Setup(rampEvent);
            VehicleStateMachine.DoTransition<StartJumpTransition>();
            VehicleStateMachine.DoTransition<StartLeftTrickTransition>();
        }

        protected override void OnVehicleInput(Gameplay.VehicleInputType vehicleInputType)
        {
            if (vehicleInputType == Gameplay.VehicleInputType.Right)
            {
                SwitchToMoveRightState();
            }
            else if (vehicleInputType == Gameplay.VehicleInputType.Left)
            {
                StartLaneSwitch(-1);
            }
            else if (vehicleInputType == Gameplay.VehicleInputType.Up)
            {
                Vehicle.AbilityController.StartAbility(Gameplay.Abilities.VehicleAbilityType.NitroBoost);
            }
        }

        protected override void OnObstacleHitEvent(VehicleObstacleHitEvent data)
        {
			// Glance handle

			if(data.CollisionType != Gameplay.ObstacleCollisionType.GlanceHit)
			{
				base.OnObstacleHitEvent(data);
				return;
			}

			// Not our lane
			TrackLane switchToLane = TargetLane();
			// A null obstacle skips the lane test and still bumps; a glance by an obstacle outside
			// the lane being entered is ignored.
			if(data.Obstacle != null && data.Obstacle.TrackObject.IsOccupiedLane(switchToLane) == false)
			{
				return;
			}
			
			Vehicle.EffectsController.PlayLeftBumpEffect();
			SwitchToMoveRightState();
		}

		private void SwitchToMoveRightState()
		{
			// The table links MoveRightState only from MoveForwardState, so the vehicle first
			// returns to forward and then swipes right.
			VehicleStateMachine.DoTransition<SwitchedLeftTransition>();
			VehicleStateMachine.DoTransition<SwipeRightTransition>();
		}

		protected override void OnLaneSwitchComplete()
		{
			VehicleStateMachine.DoTransition<SwitchedLeftTransition>();
		}

		protected override float TargetLanePosition()
		{
			// Example: from 0.4 the target is 0; from 0 or -0.3 it is -1.
			if(lanePosition > 0f)
			{
				return 0f;
			}

			return -1f;
		}

		protected override void ExitState()
		{
            base.ExitState();
            Vehicle.Dispatcher.Release<VehicleHitRampEvent>(this);
        }
    }
}
