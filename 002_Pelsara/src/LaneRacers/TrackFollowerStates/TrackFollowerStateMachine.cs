/*
 * State machine for a track follower. The switch states return to MoveForwardState, and
 * MoveForwardState can start a left or right switch. The switch-state edges are declared first, so
 * the MoveForwardState edges also reach both switch states, which derive from it. Start is left to
 * the caller.
 */
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.StateMachine;

namespace Pelsara.LaneRacers.TrackFollowerStates
{
	public class TrackFollowerStateMachine : StateMachine<TrackFollowerState, TrackFollowerTransition>
	{
		public TrackFollowController FollowController { get; private set; }

		public TrackFollowerStateMachine(TrackFollowController followController)
		{
			this.FollowController = followController;

			this.CreateTransition<MoveLeftState, FollowTrackTransition, MoveForwardState>();
			this.CreateTransition<MoveRightState, FollowTrackTransition, MoveForwardState>();

			this.CreateTransition<MoveForwardState, MoveLeftTransition, MoveLeftState>();
			this.CreateTransition<MoveForwardState, MoveRightTransition, MoveRightState>();

			this.SetInitialState<MoveForwardState>();

		}

		protected override void ProcesNewState(TrackFollowerState state)
		{
			base.ProcesNewState(state);
			// Runs during the base constructor, before FollowController is assigned, so states
			// reach it later through StateMachine.
			state.StateMachine = this;
		}
	}


}
