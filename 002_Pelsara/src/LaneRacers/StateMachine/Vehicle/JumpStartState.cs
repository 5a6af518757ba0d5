/*
 * Passing state that launches a ramp jump from the data given to Setup, then moves straight on to
 * the jumping state.
 */
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.Camera;
using UnityEngine;

namespace Pelsara.LaneRacers.StateMachine.Vehicle
{
	public class JumpStartState : VehicleState
	{
		private VehicleHitRampEvent rampEvent;

		protected override void EnterState()
		{
			base.EnterState();
			// Setup must run before entry. MoveForwardState.OnHitRamp calls it just before
			// StartJumpTransition.
			this.Vehicle.JumpController.StartRampJump(rampEvent.StartJumpOffset,rampEvent.LaunchAngle,rampEvent.LaunchDistance);
			this.VehicleStateMachine.DoTransition<JumpStartedTransition>();
		}

		public void Setup(VehicleHitRampEvent rampEvent)
		{
			this.rampEvent = rampEvent;
		}

	}


}
