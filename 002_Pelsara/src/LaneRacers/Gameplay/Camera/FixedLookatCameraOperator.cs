/*
 * Camera operator that is offset from the player vehicle along its heading, flattened onto the
 * horizontal plane. It looks at a point at its own height, offset sideways and forward by
 * TargetOffset.
 */
using System;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Camera
{
    public class FixedLookatCameraOperator : VehicleCameraOperator
    {
        public override void Update(float deltaTime)
        {
            this.PlacementPosition = Vehicle.transform.position;

            Vector3 forward = Vehicle.transform.forward;
            // Zeroing y keeps the offsets horizontal whatever the vehicle's pitch or roll.
            forward.y = 0;
            forward.Normalize();

            Vector3 right = Vehicle.transform.right;
            right.y = 0;
            right.Normalize();

            this.PlacementPosition += right * Config.PositionOffset.x;
            this.PlacementPosition += Vector3.up * (Config.PositionOffset.y + Vehicle.HeightController.HeightOffset);
            this.PlacementPosition += forward * Config.PositionOffset.z;

            this.FieldOfView = Config.FieldOfView;


            // The look-at point starts from the placement and ignores TargetOffset.y, so the view
            // stays level.
            this.LookAtPosition = this.PlacementPosition;
            this.LookAtPosition += right * Config.TargetOffset.x;
            this.LookAtPosition += forward * Config.TargetOffset.z;

            base.Update(deltaTime);
        }
    }
}
