/*
 * Normal driving state. While current, it listens for input, ramp and turbo pad events, and it
 * releases them on exit. Left and right swipes change lane unless the vehicle is already at that
 * edge, in which case a bump effect plays instead. Up starts nitro, tap uses the pickup, a turbo
 * pad starts a track boost, and a ramp passes its data to JumpStartState before transitioning.
 */
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Abilities;
using Pelsara.LaneRacers.Gameplay.Camera;
using Pelsara.LaneRacers.Gameplay.Stats;
using Pelsara.LaneRacers.StateMachine.Vehicle;
using UnityEngine;

namespace Pelsara.LaneRacers.StateMachine.Vehicle
{
	public class MoveForwardState : RacingState
	{

		protected override void EnterState()
		{
			base.EnterState();
			this.Vehicle.Dispatcher.Listen<VehicleInputType>(this.OnVehicleInput);
			this.Vehicle.Dispatcher.Listen<VehicleHitRampEvent>(this.OnHitRamp);
			this.Vehicle.Dispatcher.Listen<VehicleHitTurboPadEvent>(this.OnHitTurboPad);
		}

		private void OnHitTurboPad(VehicleHitTurboPadEvent turboPadEvent)
		{
			this.Vehicle.AbilityController.StartAbility(VehicleAbilityType.TrackBoost);
		}

		private void OnHitRamp(VehicleHitRampEvent rampEvent)
		{
			// The ramp data goes to the shared JumpStartState instance first, because its
			// EnterState reads it during the transition.
			this.VehicleStateMachine.GetState<JumpStartState>().Setup(rampEvent);
			this.VehicleStateMachine.DoTransition<StartJumpTransition>();
		}

		private void OnVehicleInput(VehicleInputType vehicleInputType)
		{
			if (vehicleInputType == VehicleInputType.Right)
			{
				// Both sides are cast to int, which truncates toward zero, so a mid-switch
				// position such as 0.9 counts as lane 0 and the swipe is accepted.
				if ((int)this.Vehicle.PositionController.TrackLanePosition == (int)TrackLane.Right)
				{
					this.Vehicle.EffectsController.PlayRightBumpEffect();
					this.Vehicle.AnimationController.PlayRightBump();
				}
				else
				{
					this.VehicleStateMachine.DoTransition<SwipeRightTransition>();
				}
			}
			else if (vehicleInputType == VehicleInputType.Left)
			{
				if ((int)this.Vehicle.PositionController.TrackLanePosition == (int)TrackLane.Left)
				{
					this.Vehicle.EffectsController.PlayLeftBumpEffect();
					this.Vehicle.AnimationController.PlayLeftBump();
				}
				else
				{
					this.VehicleStateMachine.DoTransition<SwipeLeftTransition>();
				}
			}
			else if (vehicleInputType == VehicleInputType.Up)
			{
				this.Vehicle.AbilityController.StartAbility(VehicleAbilityType.NitroBoost);
			}
			else if (vehicleInputType == VehicleInputType.Tap)
			{
				this.Vehicle.AbilityController.StartPickupAbility();
			}
		}

		

		protected override void ExitState()
		{
			base.ExitState();
			// Each Listen in EnterState has a matching release here, keyed by this state as owner.
			this.Vehicle.Dispatcher.Release<VehicleInputType>(this);
			this.Vehicle.Dispatcher.Release<VehicleHitRampEvent>(this);
			this.Vehicle.Dispatcher.Release<VehicleHitTurboPadEvent>(this);
		}
	}


}
