/*
 * Marker transition from the menu state to the countdown state.
 */
namespace Pelsara.LaneRacers.StateMachine.Game
{
    public class StartRaceTransition : GameTransition
    {
    }
}
