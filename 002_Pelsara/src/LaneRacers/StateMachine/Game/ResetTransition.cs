/*
 * Marker transition from the reset state back to the menu state.
 */
using Pelsara.LaneRacers.StateMachine.Game;

namespace Pelsara.LaneRacers.StateMachine.Game
{
    public class ResetTransition : GameTransition
    {
    }
}
