/*
 * Marker transition that leaves the play state early for the reset state.
 */
namespace Pelsara.LaneRacers.StateMachine.Game
{
    public class QuitRaceTransition : GameTransition
    {
    }
}
