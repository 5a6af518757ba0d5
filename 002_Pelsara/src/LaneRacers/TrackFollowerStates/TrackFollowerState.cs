/*
 * Base follower state holding a back reference to its machine, which the machine sets when it
 * creates the state.
 */
using Pelsara.LaneRacers.StateMachine;

namespace Pelsara.LaneRacers.TrackFollowerStates
{
	public class TrackFollowerState : State
	{
		public TrackFollowerStateMachine StateMachine { get; set; }
	}

}
