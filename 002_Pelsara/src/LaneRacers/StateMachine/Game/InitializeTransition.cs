/*
 * Marker transition from the startup state to the menu state.
 */
namespace Pelsara.LaneRacers.StateMachine.Game
{
	public class InitializeTransition : GameTransition
	{
	}
}
