/*
 * Marker transition from the play state to the crossed-finish-line state.
 */
using Pelsara.LaneRacers.StateMachine.Game;

namespace Pelsara.LaneRacers.StateMachine.Game
{
    public class PlayerCrossedFinishLineTransition : GameTransition
    {
    }
}
