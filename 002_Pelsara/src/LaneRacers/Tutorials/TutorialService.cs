/*
 * Tracks at most one active tutorial and records completed tutorials in the player's save data,
 * raising TutorialCompletedEvent on each new completion. UI tutorials mark themselves active, ask
 * whether a tutorial is done and complete through this service. Completion stores the id, marks
 * the save data dirty and clears the active slot if the id matches it. The service also exposes
 * the serialized tutorial vehicle and opponent data.
 */
using System;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.PlayerSaveData;
using UnityEngine;

namespace Pelsara.LaneRacers.Tutorials {
public class TutorialService : MonoBehaviour {
    public event Action<TutorialId> TutorialCompletedEvent;

    [Inject]
    private BasePlayerDataService playerDataService;

    /// <summary>
    /// Null when no tutorial is active.
    /// </summary>
    private TutorialId? activeTutorial;
    
    [SerializeField] private VehicleConfig tutorialPlayerVehicleConfig;
    [SerializeField] private OpponentData tutorialOpponentData;

    public VehicleConfig TutorialPlayerVehicleConfig {
        get { return tutorialPlayerVehicleConfig; }
    }

    public OpponentData TutorialOpponentData {
        get { return tutorialOpponentData; }
    }

    
    private void Awake() {
        ServiceInjector.InjectInto(this);
    }

    public bool HasActiveTutorial() {
        return activeTutorial != null;
    }

    /// <summary>
    /// Always succeeds and replaces any tutorial already active.
    /// </summary>
    public bool SetAsActiveTutorial(TutorialId id) {
        activeTutorial = id;
        return true;
    }

    public void SetTutorialInactive(TutorialId id) {
        if (activeTutorial != null && activeTutorial.Value == id) {
            activeTutorial = null;
        }
    }

    public bool DidCompleteTutorial(TutorialId id) {
        // Ids that IsActive rejects count as already completed.
        if (!id.IsActive()) {
            return true;
        }
        
        return playerDataService.PlayerData.CompletedTutorials.Contains(id);
    }

    public void CompleteTutorial(TutorialId id) {
        // A repeat completion, or one for an id that counts as completed, only logs a warning, so
        // the event fires once per newly stored id.
        if (DidCompleteTutorial(id)) {
            Debug.LogWarningFormat("Tutorial {0} was already completed", id);
            return;
        }
        
        playerDataService.PlayerData.CompletedTutorials.Add(id);
        playerDataService.SetDirty();

        SetTutorialInactive(id);

        if (TutorialCompletedEvent != null) {
            TutorialCompletedEvent(id);
        }
    }

    public void CompleteActiveTutorial() {
        if (activeTutorial == null) {
            return;
        }

        // None is never recorded as completed.
        if (activeTutorial.Value == TutorialId.None) {
            return;
        }
        
        CompleteTutorial(activeTutorial.Value);
    }
    
    /// <summary>
    /// True only when both FirstRace and SecondRace count as completed.
    /// </summary>
    public bool DidCompleteOnboardingRaces() {
        return DidCompleteTutorial(TutorialId.FirstRace) && DidCompleteTutorial(TutorialId.SecondRace);
    }
}
}
