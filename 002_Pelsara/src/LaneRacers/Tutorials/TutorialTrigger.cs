/*
 * Base for track triggers that act when the player's vehicle enters the required
 * VehicleTrackCollider. Subclasses override OnTrigger, which does nothing by default. Awake
 * injects the race controller and subscribes, OnDestroy unsubscribes, and other vehicles are
 * ignored.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Gameplay;
using UnityEngine;

namespace Pelsara.LaneRacers.Tutorials {
[RequireComponent(typeof(VehicleTrackCollider))]
public class TutorialTrigger : MonoBehaviour {
    [Inject] protected RaceController raceController;

    private VehicleTrackCollider trackCollider;
    
    private void Awake() {
        ServiceInjector.InjectInto(this);
        
        trackCollider = GetComponent<VehicleTrackCollider>();
        trackCollider.OnVehicleEnterCallback += OnVehicleTriggerEnter;
    }

    private void OnDestroy() {
        if (trackCollider != null) {
            trackCollider.OnVehicleEnterCallback -= OnVehicleTriggerEnter;
        }
    }

    private void OnVehicleTriggerEnter(Vehicle vehicle) {
        if (!vehicle.IsPlayer()) {
            return;
        }

        OnTrigger();
    }

    /// <summary>
    /// Called only for the player's vehicle.
    /// </summary>
    protected virtual void OnTrigger() {
    }
}
}
