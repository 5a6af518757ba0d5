/*
 * Airborne vehicle state. It waits for the height controller to report grounding and then ends the
 * jump, and it turns left or right input into trick transitions.
 */
using Pelsara.LaneRacers.Gameplay;

namespace Pelsara.LaneRacers.StateMachine.Vehicle
{
	public class JumpState : RacingState
	{

		protected override void EnterState()
		{
			base.EnterState();

			this.Vehicle.HeightController.OnGroundStateChanged += OnGroundStateChanged;
			this.Vehicle.Dispatcher.Listen<VehicleInputType>(OnVehicleInput);
		}

		private void OnGroundStateChanged(TrackHeightController controller)
		{
			if (controller.IsGrounded)
			{
				// The handler is removed before the transition. ExitState removes it again, which
				// is harmless for a C# event once the handler is gone.
				this.Vehicle.HeightController.OnGroundStateChanged -= this.OnGroundStateChanged;
				this.VehicleStateMachine.DoTransition<EndJumpTransition>();
			}
		}

		private void OnVehicleInput(VehicleInputType vehicleInputType)
		{
			if (vehicleInputType == VehicleInputType.Right)
			{
				this.VehicleStateMachine.DoTransition<StartRightTrickTransition>();
				
			}
			else if (vehicleInputType == VehicleInputType.Left)
			{
				this.VehicleStateMachine.DoTransition<StartLeftTrickTransition>();
			}
		}

		

		protected override void ExitState()
		{
			base.ExitState();
			this.Vehicle.HeightController.OnGroundStateChanged -= OnGroundStateChanged;
			// Releases, keyed by this state as owner, the input listener added in EnterState.
			this.Vehicle.Dispatcher.Release<VehicleInputType>(this);
		}
	}


}
