/*
 * Opens a serialized window through the injected window service each time the player's vehicle
 * enters the attached track collider; other vehicles are ignored. Awake injects services and
 * subscribes to the collider's enter callback, and OnDestroy unsubscribes.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay {
[RequireComponent(typeof(VehicleTrackCollider))]
public class TutorialWindowTrigger : MonoBehaviour {
    [Inject] private IWindowService windowService;
    
    [SerializeField] private WindowID tutorialWindowId;
    private VehicleTrackCollider trackCollider;

    private void Awake() {
        ServiceInjector.InjectInto(this);
        
        trackCollider = GetComponent<VehicleTrackCollider>();
        trackCollider.OnVehicleEnterCallback += OnVehicleTriggerEnter;
    }

    private void OnVehicleTriggerEnter(Vehicle vehicle) {
        if (vehicle.IsPlayer()) {
            windowService.Open(tutorialWindowId, false);
        }
    }

    private void OnDestroy() {
        // The null check covers destruction of an object whose Awake never ran.
        if (trackCollider != null) {
            trackCollider.OnVehicleEnterCallback -= OnVehicleTriggerEnter;
        }
    }
}
}
