/*
 * Data-free follower transitions. Each subclass type is found by reflection and used as an edge
 * key; the base type is excluded.
 */
using Pelsara.LaneRacers.StateMachine;

namespace Pelsara.LaneRacers.TrackFollowerStates
{
	public class TrackFollowerTransition : Transition
	{
		
	}

	public class MoveLeftTransition : TrackFollowerTransition
	{

	}

	public class MoveRightTransition : TrackFollowerTransition
	{

	}

	public class FollowTrackTransition : TrackFollowerTransition
	{

	}

}
