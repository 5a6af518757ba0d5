/*
 * Mirror of the left trick: it plays the right trick animation and moves one lane toward 1. A left
 * input ends the jump if the vehicle is grounded, or else completes this trick and starts the left
 * one. A further right input starts another switch.
 */
using Pelsara.LaneRacers.Gameplay;

namespace Pelsara.LaneRacers.StateMachine.Vehicle
{
	public class JumpTrickRightState : SwitchLaneState
	{
		protected override void EnterState()
		{
			base.EnterState();
			this.Vehicle.AnimationController.PlayTrickRight();
		}

		protected override void OnVehicleInput(VehicleInputType vehicleInputType)
		{
			if (vehicleInputType == VehicleInputType.Left)
			{
				this.SwitchToMoveLeftState();
			}
			else if (vehicleInputType == VehicleInputType.Right)
			{
				this.StartLaneSwitch(1);
			}
		}

		private void SwitchToMoveLeftState()
		{
			if (this.Vehicle.HeightController.IsGrounded)
			{
				this.VehicleStateMachine.DoTransition<EndJumpTransition>();
			}
			else
			{
				this.VehicleStateMachine.DoTransition<TrickSuccesTransition>();
				// Runs from the state that TrickSuccesTransition reached.
				this.VehicleStateMachine.DoTransition<StartLeftTrickTransition>();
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
			// For example, -1 goes to 0, and 0 or 1 go to 1.
			return (this.lanePosition < 0) ? 0 : 1;
		}
	}


}
