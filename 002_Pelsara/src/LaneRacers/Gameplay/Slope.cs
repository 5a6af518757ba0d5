/*
 * Gives a glancing obstacle hit to vehicles that enter a slope in a lane the track object does not
 * occupy. The last vehicle handled is remembered so that its repeated enter callbacks are ignored.
 * OnSpawn clears it for the next use.
 */
using Pelsara;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Events;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    public class Slope : MonoBehaviour, IOnSpawn
    {
        public TrackObject TrackObject { get; private set; }

        private VehicleTrackCollider trackCollider;
        private Vehicle lastCollidedVehicle;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);

            TrackObject = GetComponent<TrackObject>();

            trackCollider = GetComponent<VehicleTrackCollider>();
            trackCollider.OnVehicleEnterCallback += OnVehicleHitEvent;
        }

        private void OnVehicleHitEvent(Vehicle vehicle)
        {
            // Only one vehicle is remembered, so two vehicles entering alternately are each
            // handled again.
            if (lastCollidedVehicle == vehicle)
            {
                return;
            }

            lastCollidedVehicle = vehicle;

            TrackLane lane = vehicle.PositionController.CurrentLane;
            // The audio plays before the lane check, so vehicles in occupied lanes hear it without
            // being hit.
            vehicle.PlayRampAudio();

            if (TrackObject.IsOccupiedLane(lane))
            {
                return;
            }

            vehicle.Dispatcher.Dispatch(this, new VehicleObstacleHitEvent(ObstacleCollisionType.GlanceHit, null));
        }

        private void OnDestroy()
        {
            trackCollider.OnVehicleEnterCallback -= OnVehicleHitEvent;
        }

        void IOnSpawn.OnSpawn()
        {
            lastCollidedVehicle = null;
        }
    }
}
