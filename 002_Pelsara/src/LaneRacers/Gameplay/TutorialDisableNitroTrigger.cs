using Pelsara.LaneRacers.Gameplay.Stats;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay {
    /// <summary>
    /// Empties an AI car's nitro when it crosses this collider, so it can't boost in this part of
    /// the tutorial.
    /// </summary>
    [RequireComponent(typeof(VehicleTrackCollider))]
    public class TutorialDisableNitroTrigger : MonoBehaviour {
        private VehicleTrackCollider trackCollider;

        private void Awake() {
            trackCollider = GetComponent<VehicleTrackCollider>();
            trackCollider.OnVehicleEnterCallback += OnVehicleTriggerEnter;
        }

        private void OnVehicleTriggerEnter(Vehicle vehicle) {
            if (vehicle.IsPlayer()) {
                return;
            }

            // Reset the ai's "nitro" charge to 0 and set a very high minimum required charge and ensure the rate is 0
            vehicle.StatsContainer[StatsType.NitroBoostCharge].SetBaseValue(0f, true);
            vehicle.StatsContainer[StatsType.NitroBoostChargeRate].SetBaseValue(0f, true);
            // With the charge and its rate both at 0, the minimum of 1000 is never reached, so the
            // boost stays off.
            vehicle.StatsContainer[StatsType.NitroBoostMinRequiredCharge].SetBaseValue(1000f, true);
        }
    }
}
