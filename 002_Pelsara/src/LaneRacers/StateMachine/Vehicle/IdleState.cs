/*
 * Waiting vehicle state. Leaving it by any transition plays the race-start animation.
 */
namespace Pelsara.LaneRacers.StateMachine.Vehicle
{
	public class IdleState : VehicleState
	{
		protected override void ExitState()
		{
			base.ExitState();
			this.Vehicle.AnimationController.PlayStartRace();
		}
	}


}
