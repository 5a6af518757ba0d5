/*
 * Keeps the rewards window open while the post-race rewards state is current, opening it on entry
 * and closing it on exit.
 */
using Pelsara.Framework.UserInterface;

namespace Pelsara.LaneRacers.StateMachine.Game
{
    public class PostRaceRewardsState : GameState
    {
        protected override void EnterState()
        {
            base.EnterState();

            WindowService.Open(WindowID.RewardsWindow, false);
        }

        protected override void ExitState()
        {
            base.ExitState();

            WindowService.Close(WindowID.RewardsWindow, false);
        }
    }
}
