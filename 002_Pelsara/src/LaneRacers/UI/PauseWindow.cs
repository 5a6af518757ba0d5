/*
 * Pause window that freezes time and mutes music and sound effects while shown, undoing both on
 * hide. Its quit button resets the win streak and leaves the race.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Time;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.StateMachine.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI
{
    public class PauseWindow : MonoBehaviour, IOnWindowShow, IOnWindowHide
    {
        [Inject]
        private IWindowService windowService;
        [Inject]
        private GameStateMachine gameStateMachine;
        [Inject]
        private ITimeScaleController timeScaleController;
        [Inject]
        private BasePlayerDataService playerDataService;
        [Inject]
        private AudioVolumeController audioManager;

        [SerializeField]
        private Button quitRaceButton;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);

            this.quitRaceButton.onClick.AddListener(this.OnQuitRaceButtonClick);
        }

        private void OnQuitRaceButtonClick()
        {
            // The window closes and time resumes before the quit transition, so the transition
            // runs at normal time scale.
            this.windowService.Close(WindowID.PauseWindow, false);
            this.timeScaleController.ResumeGame();

            // Quitting a race ends the win streak; this only changes the in-memory player data.
            this.playerDataService.PlayerData.WinStreak = 0;

            this.gameStateMachine.DoTransition<QuitRaceTransition>();
        }

        void IOnWindowShow.OnWindowShow()
        {
            this.timeScaleController.PauseGame();
            this.audioManager.MuteMusicAndSfx();
        }

        void IOnWindowHide.OnWindowHide()
        {
            this.timeScaleController.ResumeGame();
            this.audioManager.UnMuteMusicAndSfx();
        }
    }
}
