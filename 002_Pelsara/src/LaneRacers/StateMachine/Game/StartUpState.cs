/*
 * Initial state; on entry it at once requests the transition to the menu.
 */
using Pelsara.LaneRacers.EventTracking;

namespace Pelsara.LaneRacers.StateMachine.Game
{
    public class StartUpState : GameState
    {
       protected override void EnterState()
        {
            StateMachine.DoTransition<InitializeTransition>();
        }
    }
}
