/*
 * Follower state that moves forward along the track and updates rotation on each fixed update. The
 * lane switch states inherit this movement.
 */
namespace Pelsara.LaneRacers.TrackFollowerStates
{
	public class MoveForwardState : TrackFollowerState
	{
		protected override void FixedUpdateState()
		{
			base.FixedUpdateState();
			this.StateMachine.FollowController.PositionController.MoveForward();
			this.StateMachine.FollowController.RotationController.UpdateRotation();
		}

	}


}
