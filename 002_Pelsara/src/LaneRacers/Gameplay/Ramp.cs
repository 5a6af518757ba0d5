/*
 * Launches vehicles off a ramp track object. When a vehicle enters, it checks the lane if
 * checkOccupiedLanes is set and plays the ramp audio. It then sends a VehicleHitRampEvent with the
 * launch angle, the launch distance, and how far past the ramp's Distance the vehicle already is.
 * It can also send a TrackBoost ability trigger. In the editor, OnDrawGizmos draws the launch
 * direction and a sphere at the launch distance.
 */
using Pelsara;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.Abilities;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    [RequireComponent(typeof(VehicleTrackCollider))]
    public class Ramp : TrackObject
    {
        private VehicleTrackCollider vehicleTrackCollider;

        [Header("Ramp Settings")]
        [SerializeField, Range(1, 89)]
        private float launchAngle = 45f;

        [SerializeField]
        private float launchDistance = 30f;

        [SerializeField]
        private bool checkOccupiedLanes = true;

        [SerializeField]
        private bool triggerTrackBoost = true;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);

            vehicleTrackCollider = GetComponent<VehicleTrackCollider>();
            vehicleTrackCollider.OnVehicleEnterCallback += OnVehicleEnter;
        }

        private void OnVehicleEnter(Vehicle vehicle)
        {
            // With checkOccupiedLanes off, every lane launches. With it on, only lanes the ramp
            // occupies do.
            if (!IsOccupiedLane(vehicle.PositionController.CurrentLane) && checkOccupiedLanes)
            {
                return;
            }

            // For example, a vehicle at 505 entering a ramp at Distance 500 gets a startDistance
            // of 5.
            float startDistance = vehicle.PositionController.CurrentDistance - Distance;
            vehicle.PlayRampAudio();
            vehicle.Dispatcher.Dispatch(this, new VehicleHitRampEvent(startDistance, launchAngle, launchDistance));

            if (triggerTrackBoost)
            {
                vehicle.Dispatcher.Dispatch(this, new AbilityTriggerEvent(VehicleAbilityType.TrackBoost));
            }
        }

        private void OnDrawGizmos()
        {
            // Holds tan(angle), so (0, tan, 1) rises at launchAngle over one unit forward; 45°
            // gives (0, 1, 1) before normalizing.
            float adjacent = Mathf.Tan(launchAngle * Mathf.Deg2Rad);

            Vector3 v = new Vector3(0, adjacent, 1);
            v = v.normalized;

            v = transform.TransformDirection(v);
            Gizmos.DrawLine(transform.position, transform.position + v);
            Gizmos.DrawSphere(transform.position + transform.forward * launchDistance, 1);
        }
    }
}
