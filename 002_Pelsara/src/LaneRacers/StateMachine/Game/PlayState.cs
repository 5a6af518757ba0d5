/*
 * Covers active racing. On entry it opens the in-game message window and switches to the racing
 * camera with a zero time argument. On each late update it refreshes race positions. On exit it
 * undoes these steps and also closes the HUD that the countdown opened.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Camera;

namespace Pelsara.LaneRacers.StateMachine.Game
{
    public class PlayState : GameState
    {
        // Fields ----------------------------------------------------------------

        [Inject]
        private RaceController raceController;

        protected override void EnterState()
        {
            base.EnterState();

            WindowService.Open(WindowID.InGameMessageWindow, false);
            CameraController.ActivateCamera(CameraConfig.RacingCameraConfig, 0f);
        }

        protected override void LateUpdateState()
        {
            base.LateUpdateState();

            // Positions are recomputed in late update, after the frame's regular updates have run.
            raceController.UpdateRacePositions();
        }

        protected override void ExitState()
        {
            CameraController.DeactivateCamera(CameraConfig.RacingCameraConfig);

            raceController.PlayerVehicle.Dispatcher.ReleaseAll(this);

            WindowService.Close(WindowID.HudWindow, false);
            WindowService.Close(WindowID.InGameMessageWindow, false);

            base.ExitState();
        }
    }
}
