/*
 * Sends a fixed steering input to AI vehicles passing through this object's track collider: each
 * non-player vehicle that enters gets the configured VehicleInputType dispatched on its own
 * dispatcher, once per entry, and the player's vehicle is left alone.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay {
    [RequireComponent(typeof(VehicleTrackCollider))]
    public class TutorialAiInputTrigger : MonoBehaviour {
        [SerializeField]
        private VehicleInputType inputType;

        private VehicleTrackCollider trackCollider;

        private void Awake()
        {
            trackCollider = GetComponent<VehicleTrackCollider>();
            trackCollider.OnVehicleEnterCallback += OnVehicleTriggerEnter;
        }

        private void OnVehicleTriggerEnter(Vehicle vehicle) {
            if (!vehicle.IsPlayer()) {
                vehicle.Dispatcher.Dispatch(this, this.inputType);
            }
        }

        private void OnDestroy() {
            if (trackCollider != null) { trackCollider.OnVehicleEnterCallback -= OnVehicleTriggerEnter;}
        }
    }
}
