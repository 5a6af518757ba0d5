/*
 * Marker transition from the finished-race state to the reset state.
 */
using Pelsara.LaneRacers.StateMachine.Game;

namespace Pelsara.LaneRacers.StateMachine.Game
{
    public class EndRaceTransition : GameTransition
    {
    }
}
