/*
 * Jump trick state that plays the left trick animation and moves one lane toward -1 through the
 * inherited lane switch. A right input ends the jump if the vehicle is grounded, or else completes
 * this trick and starts the right one. A further left input starts another lane switch.
 */
using DG.Tweening;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Gameplay;
using UnityEngine;

namespace Pelsara.LaneRacers.StateMachine.Vehicle
{
	public class JumpTrickLeftState : SwitchLaneState
	{

		protected override void EnterState()
		{
			base.EnterState();
			this.Vehicle.AnimationController.PlayTrickLeft();
		}

		protected override void OnVehicleInput(VehicleInputType vehicleInputType)
		{
			if (vehicleInputType == VehicleInputType.Right)
			{
				this.SwitchToMoveRightState();

			}else if (vehicleInputType == VehicleInputType.Left)
			{
				this.StartLaneSwitch(-1);
			}
		}

		private void SwitchToMoveRightState()
		{
			if (this.Vehicle.HeightController.IsGrounded)
			{
				this.VehicleStateMachine.DoTransition<EndJumpTransition>();
			}
			else
			{
				this.VehicleStateMachine.DoTransition<TrickSuccesTransition>();
				// Runs from whatever state TrickSuccesTransition led to, so that state must accept
				// StartRightTrickTransition.
				this.VehicleStateMachine.DoTransition<StartRightTrickTransition>();
			}
		}

		protected override void OnLaneSwitchComplete()
		{
			if (this.Vehicle.HeightController.IsGrounded)
			{
				this.VehicleStateMachine.DoTransition<EndJumpTransition>();
			}
			else
			{
				this.VehicleStateMachine.DoTransition<TrickSuccesTransition>();
			}
		}

		protected override float TargetLanePosition()
		{
			// For example, 1 goes to 0, and 0 or -1 go to -1.
			return (this.lanePosition > 0) ? 0 : -1;
		}

		
	}
}
