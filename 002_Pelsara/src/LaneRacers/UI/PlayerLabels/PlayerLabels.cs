/*
 * Spawns a pooled LabelBillboard over each non-player vehicle when a race starts, and returns all
 * of them to the pool when the game resets. Both steps are driven by the game state machine's
 * StartRaceTransition and ResetTransition events, which are subscribed in Awake after injection
 * and unsubscribed in OnDestroy. No labels are made until the tutorial service reports that the
 * onboarding races are done.
 */
using System.Collections.Generic;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Routines;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.PlayerLabels
{
    public class PlayerLabels : MonoBehaviour
    {
        [Inject] private GameStateMachine gameStateMachine;
        [Inject] private RaceController raceController;
        [Inject] private TutorialService tutorialService;

        [SerializeField]
        private LabelBillboard labelPrefab;

        private const float labelsActiveDuration = 10f;

        /// <summary>
        /// Labels stay here from SpawnLabels until OnResetGameEvent despawns and clears them;
        /// SpawnLabels appends to the list and never clears it.
        /// </summary>
        private List<LabelBillboard> labels = new List<LabelBillboard>();

        private Routine hideLabelsRoutine;

        /// <summary>
        /// While this is true, StartHideRoutine schedules nothing and labels stay shown until the
        /// reset; when false, they hide after labelsActiveDuration (10 s).
        /// </summary>
        private bool showAlways = true;

        private void Awake()
        {
            // Injection has to come first, because the subscriptions below use gameStateMachine.
            ServiceInjector.InjectInto(this);

            gameStateMachine.GetTransition<StartRaceTransition>().OnStartTransitionEvent += OnRaceStartEvent;
            gameStateMachine.GetTransition<ResetTransition>().OnStartTransitionEvent += OnResetGameEvent;
        }

        private void OnDestroy()
        {
            if (gameStateMachine != null)
            {
                gameStateMachine.GetTransition<StartRaceTransition>().OnStartTransitionEvent -= OnRaceStartEvent;
                gameStateMachine.GetTransition<ResetTransition>().OnStartTransitionEvent -= OnResetGameEvent;
            }
        }

        private void ResetRoutine()
        {
            if (hideLabelsRoutine != null)
            {
                hideLabelsRoutine.Stop();
            }
        }

        private void OnRaceStartEvent()
        {
            if (!tutorialService.DidCompleteOnboardingRaces())
            {
                return;
            }

            SpawnLabels();
            ShowLabels();

            // Stops any earlier hide timer before a new one is started.
            ResetRoutine();
            StartHideRoutine();
        }

        private void StartHideRoutine()
        {
            if (!showAlways)
            {
                hideLabelsRoutine = Routine.WaitForSeconds(labelsActiveDuration, HideLabels);
            }
        }

        private void ShowLabels()
        {
            for (int i = 0; i < labels.Count; i++)
            {
                labels[i].Show();
            }
        }

        private void HideLabels()
        {
            for (var i = 0; i < labels.Count; i++)
            {
                labels[i].Hide();
            }
        }

        private void SpawnLabels()
        {
            List<Vehicle> aiVehicles = raceController.Vehicles;

            for (int i = 0; i < aiVehicles.Count; i++)
            {
                Vehicle vehicle = aiVehicles[i];

                if (vehicle.IsPlayer())
                {
                    continue;
                }

                var label = SimplePool.Spawn<LabelBillboard>(labelPrefab, transform);

                // The object name uses the index in the full vehicle list, so with the player at
                // index 0 the first label is named "Ai : 1".
                label.Set($"Ai : {i}", vehicle, vehicle.Character.Name, vehicle.Character.Locale.RaceFlagTexture);

                labels.Add(label);
            }
        }

        private void OnResetGameEvent()
        {
            for (var i = 0; i < labels.Count; i++)
            {
                SimplePool.Despawn(labels[i]);
            }

            // The hide timer is stopped so that it cannot call Hide on labels that are already
            // back in the pool.
            ResetRoutine();

            labels.Clear();
        }
    }
}
