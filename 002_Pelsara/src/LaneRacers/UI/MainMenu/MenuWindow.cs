/*
 * Drives the main menu window. On show it poses the player's vehicle and character, plays the menu
 * cinematic, opens the top bar, saves pending player data and listens for a tap on the start
 * collider. The tap closes the top bar, plays a sound and starts the race through the state
 * machine. Hide removes the listener and stops the cinematic, and each focus runs one queued
 * action.
 */
using Pelsara.Framework.Audio;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Audio;
using Pelsara.LaneRacers.Cinematics;
using Pelsara.LaneRacers.Extensions;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.InputSystem;
using Pelsara.LaneRacers.Lifecycle;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.StateMachine.Game;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelsara.LaneRacers.UI.MainMenu
{
    public class MenuWindow : MonoBehaviour, IOnWindowShow, IOnWindowFocus, IOnWindowHide
    {
        [Inject]
        private IWindowService windowService;
        [Inject]
        private IAudioService audioService;
        [Inject]
        private GameStateMachine gameStateMachine;
        [Inject]
        private RaceController raceController;
        [Inject]
        private QueuedActionService queuedActionService;
        [Inject]
        private CinematicController cinematicController;
        [Inject]
        private MusicController musicController;
        [Inject]
        private BasePlayerDataService playerDataService;

        [SerializeField]
        private UIInput startGameCollider;
        [SerializeField]
        private AudioContext startRaceSound;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
            // The back button is turned off once, when the menu wakes.
            this.windowService.SetAllowBackButton(false);
        }

        private void OnStartGameClick(PointerEventData data)
        {
            // A pointer-up that ends a drag is ignored, so a swipe across the collider does not
            // start a race.
            if (data.dragging)
            {
                return;
            }

            this.windowService.Close(WindowID.TopBarWindow, false);
            this.audioService.PlaySound(this.startRaceSound, 0);
            this.gameStateMachine.DoTransition<StartRaceTransition>();
        }

        public void OnWindowShow()
        {
            this.raceController.PlayerVehicle.AnimationController.PlayFrozenIdle();
            this.raceController.PlayerCharacter.AnimationController.PlayIdle();
            this.cinematicController.PlayCinematic(CinematicType.MenuCinematic, null);
            this.windowService.Open(WindowID.TopBarWindow, false);
            this.playerDataService.SaveIfDirty();
            // Added on every show and removed on hide, so shows and hides must pair for the
            // handler to fire once per tap.
            this.startGameCollider.OnPointerUpEvent += OnStartGameClick;
        }

        public void OnWindowHide()
        {
            this.startGameCollider.OnPointerUpEvent -= OnStartGameClick;
            this.cinematicController.StopCinematic();
        }

        public void OnWindowFocus()
        {
            if (this.queuedActionService.HasActions())
            {
                // Runs one action per focus; any others wait for a later focus.
                this.queuedActionService.InvokeNext();
            }
        }
    }
}
