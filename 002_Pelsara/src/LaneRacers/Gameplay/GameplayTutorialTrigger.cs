/*
 * Shows a gameplay tutorial window when the player's vehicle enters this object's track collider,
 * and turns itself off once the player shows they have learned the step. After injection, Awake
 * subscribes to the race-start transition, the collider's enter callback, swipe events and player
 * vehicle initialisation. Swipes and ability events are ignored until the race-start transition
 * has fired. A swipe matching one of the message's continue directions, or a rocket ability in the
 * use-pickup tutorial, calls DisableTrigger, which deactivates the object and drops those
 * subscriptions; OnDestroy releases whatever remains.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.Abilities;
using Pelsara.LaneRacers.InputSystem;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.UI;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay {
    [RequireComponent(typeof(VehicleTrackCollider))]
    public class GameplayTutorialTrigger : MonoBehaviour {

        [Inject]
        private IWindowService windowService;

        [Inject]
        private GameStateMachine gameStateMachine;

        [Inject]
        private EventTracking.IEventTracker eventTracker;

        [Inject]
        private TouchService touchService;

        [SerializeField]
        private PopupMessage message;

        private VehicleTrackCollider trackCollider;

        [SerializeField]
        private GameplayTutorialWindow.GamePlayTutorial gamePlayTutorial;

        private bool raceStarted;

        private Vehicle playerVehicle;

        [SerializeField]
        private bool disableIfInputDetected = true;

        private bool IsUsePickupTutorial => gamePlayTutorial == GameplayTutorialWindow.GamePlayTutorial.UsePickup;

        private void Awake() {
            // Injection must come first: the injected fields used on the following lines are null
            // until it runs.
            ServiceInjector.InjectInto(this);
            gameStateMachine.GetTransition<StartRaceTransition>().OnStartTransitionEvent += OnRaceStartEvent;
            trackCollider = GetComponent<VehicleTrackCollider>();
            trackCollider.OnVehicleEnterCallback += OnVehicleTriggerEnter;
            touchService.OnSwipeDirectionEvent += OnSwipeDirectionEvent;
            eventTracker.Listen<PlayerVehicleInitEvent>(this.OnPlayerVehicleInit);
        }

        /// <summary>
        /// Deactivates the GameObject and unsubscribes from race start, collider entry, swipes and
        /// the player vehicle's ability events. The PlayerVehicleInitEvent listener on the event
        /// tracker stays registered until OnDestroy.
        /// </summary>
        private void DisableTrigger() {
            gameObject.SetActive(false);
            gameStateMachine.GetTransition<StartRaceTransition>().OnStartTransitionEvent -= OnRaceStartEvent;
            trackCollider.OnVehicleEnterCallback -= OnVehicleTriggerEnter;
            touchService.OnSwipeDirectionEvent -= OnSwipeDirectionEvent;
            if(this.playerVehicle != null) {
                this.playerVehicle.Dispatcher.Release<AbilityTriggerEvent>(this);
            }
        }

        /// <summary>
        /// The previous vehicle's listener is released before the new one is stored, so a
        /// re-initialised player leaves no subscription on the old dispatcher.
        /// </summary>
        private void OnPlayerVehicleInit(PlayerVehicleInitEvent data)
        {
            if(this.playerVehicle != null)
            {
                this.playerVehicle.Dispatcher.Release<AbilityTriggerEvent>(this);
            }
            this.playerVehicle = data.vehicle;
            this.playerVehicle.Dispatcher.Listen<AbilityTriggerEvent>(OnAbilityTriggered);
        }

        private void OnRaceStartEvent()
        {
            // Set once and not cleared in this class, so input before the race start never
            // disables the trigger.
            this.raceStarted = true;
        }

        private void OnSwipeDirectionEvent(SwipeDirection direction) {
            if (!raceStarted)
            {
                return;
            }
            // Disables only when the swipe is one of the message's ContinueSwipeInput entries and
            // disableIfInputDetected is true; with the flag false the loop has no effect. Example:
            // ContinueSwipeInput of Left and Right, and a Left swipe, disables on the first
            // iteration.
            for (int i = 0; i < message.ContinueSwipeInput.Length; i++) {
                if (direction == message.ContinueSwipeInput[i]) {
                    if (disableIfInputDetected) {
                        DisableTrigger();
                        return;
                    }
                }
            }
        }

        private void OnAbilityTriggered(AbilityTriggerEvent data) {
            if (!raceStarted) {
                return;
            }
            // Only a rocket, after race start, while this trigger is set to the UsePickup
            // tutorial, completes the step.
            if (!IsUsePickupTutorial) {
                return;
            }
            if (data.AbilityType != VehicleAbilityType.Rocket) {
                return;
            }
            DisableTrigger();
        }

        private void OnVehicleTriggerEnter(Vehicle vehicle) {

            if (!vehicle.IsPlayer()) {
                return;
            }

            // Runs on every player entry, so re-entering the collider reopens the window; AI
            // vehicles return above.
            var gameplayTutorialWindow = windowService.GetWindow<GameplayTutorialWindow>(WindowID.GameplayTutorialWindow);
            gameplayTutorialWindow.SetTutorial(gamePlayTutorial);
            windowService.Open(gameplayTutorialWindow,false);
        }

        private void OnDestroy() {
            // Each release is guarded so teardown does not throw on a missing reference; the
            // ability listener is released here as well because DisableTrigger may never have run.
            if (trackCollider != null) { trackCollider.OnVehicleEnterCallback -= OnVehicleTriggerEnter; }
            if (touchService != null) { touchService.OnSwipeDirectionEvent -= OnSwipeDirectionEvent; }
            if (eventTracker != null) { eventTracker.Release<PlayerVehicleInitEvent>(this); }

            if (this.playerVehicle != null) { this.playerVehicle.Dispatcher.Release<AbilityTriggerEvent>(this); }
        }
    }
}
