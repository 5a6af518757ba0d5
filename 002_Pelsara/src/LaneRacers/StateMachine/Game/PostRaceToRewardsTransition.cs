/*
 * Marker transition from the finished-race state to the post-race rewards state.
 */
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.Framework.UserInterface;

namespace Pelsara.LaneRacers.StateMachine.Game
{
    public class PostRaceToRewardsTransition : GameTransition
    {
    }
}
