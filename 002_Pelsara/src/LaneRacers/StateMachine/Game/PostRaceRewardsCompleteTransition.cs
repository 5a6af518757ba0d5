/*
 * Marker transition from the post-race rewards state to the reset state.
 */
namespace Pelsara.LaneRacers.StateMachine.Game
{
    public class PostRaceRewardsCompleteTransition : GameTransition
    {
    }
}
