/*
 * Base for the game-flow states. It gives each state a reference back to its state machine and
 * shared access to the window service, camera controller and player data. The constructor injects
 * the marked fields when the state is created, which is before any Enter call.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Gameplay.Camera;
using Pelsara.LaneRacers.PlayerSaveData;

namespace Pelsara.LaneRacers.StateMachine.Game
{
    public class GameState : State
    {
        // Properties ----------------------------------------------------------------

        public GameStateMachine StateMachine { get; set; }

        // Fields --------------------------------------------------------------------

        [Inject]
        private IWindowService windowService;

        [Inject]
        private CameraController cameraController;

		[Inject]
		protected BasePlayerDataService data;

		// Constructor ---------------------------------------------------------------

		public GameState()
        {
            ServiceInjector.InjectInto(this);
        }

        // Properties ----------------------------------------------------------------

        protected IWindowService WindowService
        {
            get { return windowService; }
        }

        protected CameraController CameraController
        {
            get { return cameraController; }
        }

		protected BasePlayerDataService PlayerDataService
        {
            get { return data; }
        }
    }
}
