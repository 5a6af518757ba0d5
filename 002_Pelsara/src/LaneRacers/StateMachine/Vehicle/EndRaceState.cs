/*
 * Adds no behaviour to VehicleState; the type itself gives the machine a distinct state.
 */
namespace Pelsara.LaneRacers.StateMachine.Vehicle
{
	public class EndRaceState : VehicleState
	{
	}


}
