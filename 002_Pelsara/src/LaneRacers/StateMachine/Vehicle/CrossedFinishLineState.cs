/*
 * Vehicle state after crossing the finish line. On entry it stops abilities and notifies the race
 * controller, and it plays a cheer only for finish position 1.
 */
namespace Pelsara.LaneRacers.StateMachine.Vehicle
{
	public class CrossedFinishLineState : VehicleState
	{
		protected override void EnterState()
		{
			base.EnterState();

			this.Vehicle.AbilityController.StopAllAbilities();
			this.Vehicle.RaceController.CrossedFinishline();

			if (this.Vehicle.RaceController.FinishPosition == 1)
			{
				this.Vehicle.Character.AnimationController.PlayFinishCheer();
			}
		}

		protected override void FixedUpdateState()
		{
			base.FixedUpdateState();
			// Keeps the vehicle driving forward and turning with the track after the finish.
			this.Vehicle.PositionController.MoveForward();
			this.Vehicle.RotationController.UpdateRotation();
		}

	}


}
