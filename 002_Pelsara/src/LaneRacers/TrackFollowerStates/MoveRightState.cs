/*
 * Lane switch toward 1. Negative positions target 0 and the rest target 1, so -0.4 goes to 0.
 */
namespace Pelsara.LaneRacers.TrackFollowerStates
{
	public class MoveRightState : SwitchLaneState
	{
		protected override float TargetLanePosition()
		{
			var controller = this.StateMachine.FollowController.PositionController;
			return (controller.TrackLanePosition < 0) ? 0 : 1;
		}
	}


}
