/*
 * Unity component that drives the game state machine from the engine's Start, Update, FixedUpdate
 * and LateUpdate callbacks.
 */
using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine;

namespace Pelsara.LaneRacers.StateMachine.Game
{
    /// <summary>
    /// An order of 1 runs this after components that keep the default order of zero.
    /// </summary>
    [DefaultExecutionOrder(1)]
    public class GameStateMachineController : MonoBehaviour
    {
        // Fields --------------------------------------------------------------------

        [Inject]
        private GameStateMachine gameStateMachine;

        // MonoBehaviour API ---------------------------------------------------------

        private void Start()
        {
            // Injection must come first, because it is what fills gameStateMachine.
            ServiceInjector.InjectInto(this);
            gameStateMachine.Start();
        }
        private void Update()
        {
            gameStateMachine.Update();
        }

        private void FixedUpdate()
        {
            gameStateMachine.FixedUpdate();
        }

        private void LateUpdate()
        {
            gameStateMachine.LateUpdate();
        }
    }
}
