/*
 * Base type for the game's transitions, which hold no data of their own.
 */
namespace Pelsara.LaneRacers.StateMachine.Game
{
    public class GameTransition : Transition
    {
    }
}
