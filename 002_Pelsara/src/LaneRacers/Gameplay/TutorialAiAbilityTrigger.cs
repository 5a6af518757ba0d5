/*
 * Makes AI vehicles use an ability when they drive through this object's track collider: each
 * non-player vehicle that enters gets an AbilityTriggerEvent of the configured type on its own
 * dispatcher, while the player's vehicle is ignored.
 */
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.Abilities;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay {
    [RequireComponent(typeof(VehicleTrackCollider))]
    public class TutorialAiAbilityTrigger : MonoBehaviour {
        [SerializeField]
        private VehicleAbilityType abilityType;

        private VehicleTrackCollider trackCollider;

        private void Awake() {
            trackCollider = GetComponent<VehicleTrackCollider>();
            trackCollider.OnVehicleEnterCallback += OnVehicleTriggerEnter;
        }

        private void OnVehicleTriggerEnter(Vehicle vehicle)
        {
            if (!vehicle.IsPlayer())
            {
                vehicle.Dispatcher.Dispatch(this, new AbilityTriggerEvent(abilityType));
            }
        }

        private void OnDestroy() {
            // Removes the callback so the collider no longer calls into a destroyed component.
            if (trackCollider != null) { trackCollider.OnVehicleEnterCallback -= OnVehicleTriggerEnter;}
        }
    }
}
