/*
 * Shows one input tutorial during a race, slows time while it is up and closes once the player
 * performs an expected input. Initialization injects services and tracks the player vehicle
 * through global init and dispose events. SetTutorial must choose the tutorial before the window
 * is shown, since show and hide both read currentTutorial and the current vehicle. On show the
 * vehicle's dispatcher is listened to for input; on hide time scale is restored and those
 * listeners are released.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Time;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.StateMachine.Game;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class GameplayTutorialWindow : Window, IOnWindowShown, IOnWindowHide, IOnWindowInitialized
    {
        public enum GamePlayTutorial
        {
            Boost,
            UsePickup,
            SwapLaneLeft,
            SwapLaneRight,
        }

        [Inject]
        private IEventTracker globalDispatcher;

        [Inject]
        private ITimeScaleController timescaleController;

        [Inject]
        private BasePlayerDataService playerDataService;

        [Inject]
        private GameStateMachine gameStateMachine;

        [Inject]
        private RaceController raceController;

        /// <summary>
        /// Set by the player-init event and cleared by dispose; it must be set when the window is
        /// shown.
        /// </summary>
        Vehicle currentPlayerVehicle;

        [SerializeField] private InputTutorialUI boostTutorial;
        [SerializeField] private InputTutorialUI usePickupTutorial;
        [SerializeField] private InputTutorialUI swapLaneLeftTutorial;
        [SerializeField] private InputTutorialUI swapLaneRightTutorial;

        InputTutorialUI currentTutorial;
        GamePlayTutorial currentGamePlayTutorial;

        public virtual void OnWindowInitialized(Window window)
        {
            ServiceInjector.InjectInto(this);
            globalDispatcher.Listen<PlayerVehicleInitEvent>(OnPlayerInitialized);
            globalDispatcher.Listen<PlayerVehicleDisposedEvent>(OnPlayerDisposed);
        }

        private void OnPlayerInitialized(PlayerVehicleInitEvent data)
        {
            currentPlayerVehicle = data.vehicle;
        }

        void OnPlayerDisposed(PlayerVehicleDisposedEvent data)
        {
            if (currentPlayerVehicle != null)
            {
                // Drops this window's input listeners from the outgoing vehicle so they are not
                // left attached to it.
                currentPlayerVehicle.Dispatcher.ReleaseAll(this);
            }
            currentPlayerVehicle = null;
        }

        public void SetTutorial(GamePlayTutorial gamePlayTutorial)
        {
            currentGamePlayTutorial = gamePlayTutorial;

            // All four are hidden first so only the chosen tutorial is visible after the switch.
            boostTutorial.gameObject.SetActive(false);
            usePickupTutorial.gameObject.SetActive(false);
            swapLaneLeftTutorial.gameObject.SetActive(false);
            swapLaneRightTutorial.gameObject.SetActive(false);
            switch (gamePlayTutorial)
            {
                case GamePlayTutorial.Boost:

                    boostTutorial.gameObject.SetActive(true);
                    currentTutorial = boostTutorial;
                    break;
                case GamePlayTutorial.UsePickup:
                    // Swipes are turned off so the player is limited to the pickup input; the
                    // completion callback set up on show turns them back on.
                    raceController.PlayerController.DisableSwipes();
                    usePickupTutorial.gameObject.SetActive(true);
                    currentTutorial = usePickupTutorial;
                    break;
                case GamePlayTutorial.SwapLaneLeft:
                    swapLaneLeftTutorial.gameObject.SetActive(true);
                    currentTutorial = swapLaneLeftTutorial;
                    break;
                case GamePlayTutorial.SwapLaneRight:
                    swapLaneRightTutorial.gameObject.SetActive(true);
                    currentTutorial = swapLaneRightTutorial;
                    break;
            }
        }

        public virtual void OnWindowShown()
        {
            currentTutorial.StartTutorial();
            // Time scale eases from normal speed 1 to the tutorial's target over its lerp
            // duration; hide runs the reverse.
            timescaleController.LerpTimeScale(1, currentTutorial.TargetTimeScale, currentTutorial.TimeScaleLerpDuration);

            currentPlayerVehicle.Dispatcher.Listen<VehicleInputType>(vehicleInputType =>
                   {
                       // The tutorial decides whether this input completes it; if so, swipes are
                       // restored for the pickup tutorial and the window navigates back.
                       currentTutorial.OnPlayerInput(vehicleInputType, () =>
                       {
                           if (currentGamePlayTutorial == GamePlayTutorial.UsePickup)
                           {
                               raceController.PlayerController.EnableSwipes();
                           }
                           windowService.Reference.NavigateBack();
                       });
                   });
        }

        public virtual void OnWindowHide()
        {
            timescaleController.LerpTimeScale(currentTutorial.TargetTimeScale, 1, currentTutorial.TimeScaleLerpDuration);
            // Releases every listener this window added on the vehicle, including the input
            // listener registered on show.
            currentPlayerVehicle.Dispatcher.ReleaseAll(this);
        }

        public void OnDestroy()
        {
            // Only the global event listeners are released here; the null check covers destruction
            // before initialization injected the dispatcher.
            if (globalDispatcher != null)
                globalDispatcher.ReleaseAll(this);
        }
    }
}
