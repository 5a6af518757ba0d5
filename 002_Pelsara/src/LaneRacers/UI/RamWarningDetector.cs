/*
 * Each frame during a race, reports to LaneWarningCover the lane and height of every non-player
 * vehicle that is at or behind the player and has its Ram ability active. It enables itself on the
 * play transition and disables itself on quitting or when the player crosses the finish line,
 * which stops Update.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Abilities;
using Pelsara.LaneRacers.StateMachine.Game;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    [RequireComponent(typeof(LaneWarningCover))]
    public class RamWarningDetector : MonoBehaviour
    {
        [Inject]
        private IEventTracker globalDispatcher;
        [Inject]
        private RaceController raceController;
        [Inject]
        private GameStateMachine gameStateMachine;

        [SerializeField]
        private LaneWarningCover warningSystem;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);

            // Falls back to the component on the same object, which RequireComponent guarantees
            // exists.
            if (this.warningSystem == null)
            {
                this.warningSystem = this.GetComponent<LaneWarningCover>();
            }

            gameStateMachine.GetTransition<PlayTransition>().OnStartTransitionEvent += OnStartGameEvent;
            gameStateMachine.GetTransition<QuitRaceTransition>().OnStartTransitionEvent += OnRaceQuit;
            gameStateMachine.GetTransition<PlayerCrossedFinishLineTransition>().OnStartTransitionEvent += OnRaceQuit;
        }

        private void OnDestroy()
        {
            gameStateMachine.GetTransition<PlayTransition>().OnStartTransitionEvent -= OnStartGameEvent;
            gameStateMachine.GetTransition<QuitRaceTransition>().OnStartTransitionEvent -= OnRaceQuit;
            gameStateMachine.GetTransition<PlayerCrossedFinishLineTransition>().OnStartTransitionEvent -= OnRaceQuit;
        }

        private void OnRaceQuit()
        {
            this.enabled = false;
        }

        private void OnStartGameEvent()
        {
            this.enabled = true;
        }

        private void Update()
        {
            Vehicle local = raceController.PlayerVehicle;
            for (int i = 0; i < raceController.Vehicles.Count; i++)
            {
                Vehicle remote = raceController.Vehicles[i];

                if (remote.IsPlayer()) continue;

                // Vehicles at the same race distance as the player still count; only those
                // strictly ahead are skipped.
                if (remote.PositionController.RaceDistance > local.PositionController.RaceDistance) continue;

                if (remote.AbilityController.IsAbilityActive(VehicleAbilityType.Ram))
                {
                    // Several rammers in one lane each report; the lane keeps the height of the
                    // last one reported.
                    warningSystem.ThreatDetected(remote.PositionController.CurrentLane, remote.HeightController.GroundHeight);
                }
            }
        }
    }
}
