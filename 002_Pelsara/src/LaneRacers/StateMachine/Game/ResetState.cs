/*
 * Passes straight through to the menu. On entry it requests the reset transition and then asks
 * Unity to unload unused assets.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.Framework.UserInterface;
using UnityEngine;

namespace Pelsara.LaneRacers.StateMachine.Game
{
    public class ResetState : GameState
    {
        // State API -------------------------------------------------------------

        protected override void EnterState()
        {
            base.EnterState();

            StateMachine.DoTransition<ResetTransition>();

            Resources.UnloadUnusedAssets();
        }
    }
}
