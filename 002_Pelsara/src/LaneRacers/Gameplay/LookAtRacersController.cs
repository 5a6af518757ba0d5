/*
 * Turns the driver model toward a nearby rival in another lane. Each OnUpdate picks the closest
 * vehicle that is level with or behind this one, in a different lane and within maxLookDistance.
 * It then sets a target yaw of plus or minus lookDegrees, or zero when no vehicle qualifies.
 * LateUpdate eases the applied yaw toward that target. Setup injects the race controller that
 * supplies the vehicle list.
 */
using System.Collections.Generic;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Blocks;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    public class LookAtRacersController : BaseVehicleController
    {
        [Inject]
        private RaceController raceController;

        [SerializeField]
        private float lookDegrees = 30;
        [SerializeField]
        private float lerpStrength = 1;

        [SerializeField]
        private float maxLookDistance;

        private float rotation;
        private float targetRotation;
        private Vehicle lookAtTarget;

        public override void Setup(Vehicle vehicle)
        {
            base.Setup(vehicle);
            ServiceInjector.InjectInto(this);
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            lookAtTarget = FindVehicleToLookAt();
            targetRotation = 0;
            if (lookAtTarget != null)
            {
                float modifier = 1;
                // The yaw becomes -lookDegrees when this vehicle's lane compares greater than the
                // target's, and +lookDegrees otherwise.
                if (Vehicle.PositionController.CurrentLane > lookAtTarget.PositionController.CurrentLane)
                {
                    modifier = -1;
                }
                targetRotation = modifier * lookDegrees;
            }
        }

        private void LateUpdate()
        {
            // Each frame closes the fraction lerpStrength * deltaTime of the gap: with strength 1
            // at 50 fps, rotation moves 2% of the remaining way per frame.
            rotation = Mathf.Lerp(rotation, targetRotation, lerpStrength * Time.deltaTime);
            if (rotation != targetRotation)
            {
                Transform driver = Vehicle.VisualsController.GetTransform(VisualsTransformType.Driver);
                // Resetting to identity first makes the yaw absolute instead of adding to last
                // frame's rotation.
                driver.localRotation = Quaternion.identity;
                driver.Rotate(0, rotation, 0, Space.Self);
            }
        }

        private Vehicle FindVehicleToLookAt()
        {
            float ownDistance = Vehicle.PositionController.RaceDistance;
            TrackLane ownLane = Vehicle.PositionController.CurrentLane;
            List<Vehicle> vehicles = raceController.Vehicles;
            Vehicle lookAtVehicle = null;
            float closestDistance = float.MaxValue;
            for (int i = 0; i < vehicles.Count; i++)
            {
                if (vehicles[i] == Vehicle)
                {
                    continue;
                }
                float distance = vehicles[i].PositionController.RaceDistance;
                // Vehicles further along than this one are skipped. Example: at distance 100,
                // rivals in other lanes at 95 and 90 both pass, and 95 is chosen if
                // maxLookDistance is at least 5.
                if (ownDistance < distance)
                {
                    continue;
                }
                if (ownLane == vehicles[i].PositionController.CurrentLane)
                {
                    continue;
                }
                float deltaDistance = Mathf.Abs(ownDistance - distance);
                if (deltaDistance < closestDistance && deltaDistance <= maxLookDistance)
                {
                    lookAtVehicle = vehicles[i];
                    closestDistance = deltaDistance;
                }
            }
            return lookAtVehicle;
        }
    }
}
