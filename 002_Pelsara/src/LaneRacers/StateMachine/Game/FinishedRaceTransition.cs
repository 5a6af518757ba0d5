/*
 * Marker transition from the crossed-finish-line state to the finished-race state.
 */
using Pelsara.LaneRacers.StateMachine.Game;

namespace Pelsara.LaneRacers.StateMachine.Game
{
    public class FinishedRaceTransition : GameTransition
    {
    }
}
