/*
 * Marker transition from the countdown state to the play state.
 */
using Pelsara.LaneRacers.StateMachine.Game;

namespace Pelsara.LaneRacers.StateMachine.Game
{
    public class PlayTransition : GameTransition
    {
    }
}
