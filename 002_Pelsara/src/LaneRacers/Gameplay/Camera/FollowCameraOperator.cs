/*
 * Chase camera for the player vehicle that follows the track rather than the vehicle's transform.
 * Each Update it smooths the vehicle's lateral lane value and blends between the left, centre and
 * right lane positions at the vehicle's distance for placement. It blends the same way at a
 * projected distance ahead for the look-at point. Height, config offsets and an up vector tilted
 * toward world up are then applied. A routine started in Initialize rewrites a Perlin noise shake
 * offset every frame, which is added last. Dispose stops the routine.
 */
using DG.Tweening;
using Pelsara.Framework.Routines;
using Pelsara.LaneRacers.Blocks;
using System.Collections;
using UnityEngine;

using Routine = Pelsara.Framework.Routines.Routine;
using Pelsara.Framework.Utilities;
using Ease = Pelsara.Framework.Utilities.Ease;

namespace Pelsara.LaneRacers.Gameplay.Camera
{
    public class FollowCameraOperator : VehicleCameraOperator
    {
        private Vector3 targetPosition;
        private Vector3 lookatTargetPosition;

        private float currentHeightOffset;

        private float trackLanePosition;

        private TrackPosition leftTrackPosition;
        private TrackPosition centerTrackPosition;
        private TrackPosition rightTrackPosition;

        private TrackPosition lookatLeftTrackPosition;
        private TrackPosition lookatCenterTrackPosition;
        private TrackPosition lookatRightTrackPosition;

        public FollowCameraConfig Config => (FollowCameraConfig)base.Config;

        private Vector3 shakeOffset;
        private Vector3 currentShakeOffset;
        private Routine speedShakeRoutine;

        private const float CAMERA_SHAKE_AMPLITUDE = 0.25f;
        private const float CAMERA_SHAKE_SMOOTHING = 1.0f;

        public override void Initialize(CameraController controller, CameraConfig config)
        {
            base.Initialize(controller, config);

            // The routine runs from creation until Dispose, whether or not this operator is
            // active.
            this.speedShakeRoutine = Routine.Start(UpdateSpeedShakeEnumerator());
        }

        protected virtual void UpdateShake()
        {
            // Runs after base.Update, so the shake is added on top of all other offsets.
            this.PlacementPosition += shakeOffset;
            this.LookAtPosition += shakeOffset;
        }

        public void StopShakeRoutine()
        {
            if (speedShakeRoutine != null)
            {
                speedShakeRoutine.Stop();
            }
            speedShakeRoutine = null;
        }

        IEnumerator UpdateSpeedShakeEnumerator()
        {
            while (true)
            {
                // Reads the config every frame, so changes to strength or speed apply at once. The
                // offset spans roughly ±strength/2.
                float speed = Config.ShakeSpeed;
                float magnitude = Config.ShakeStrength;

                float x = Mathf.PerlinNoise(Time.time * speed, 0) * magnitude - magnitude / 2;
                float y = Mathf.PerlinNoise(0, Time.time * speed) * magnitude - magnitude / 2;

                this.shakeOffset = new Vector3(x, y);

                yield return null;
            }
        }

        public override void Activate()
        {
            base.Activate();
            // Starts smoothing from the vehicle's current lane, so activation does not sweep
            // across from an old value.
            this.trackLanePosition = Vehicle.PositionController.TrackLanePosition;
        }

        public override void Update(float deltaTime)
        {
            // Exponential smoothing toward the lane value. At 60 frames per second the factor is
            // about 0.133, so each frame closes about 13% of the gap.
            this.trackLanePosition = Mathf.Lerp(this.trackLanePosition, Vehicle.PositionController.TrackLanePosition, deltaTime * 8f);

            BlockTrack currentTrack = Vehicle.PositionController.CurrentTrack;
            bool travelingLeft = Vehicle.PositionController.IsTravelingForward;
            float projectedDistance = Vehicle.PositionController.CurrentDistance + Config.DepthOffset;

            // Side lanes get their own projected distances, converted from the centre-lane
            // distance.
            float projectedDistanceL = currentTrack.GetProjectedDistance(projectedDistance, travelingLeft, TrackLane.Center, TrackLane.Left);
            float projectedDistanceR = currentTrack.GetProjectedDistance(projectedDistance, travelingLeft, TrackLane.Center, TrackLane.Right);

            lookatLeftTrackPosition = currentTrack.GetLanePosition(projectedDistanceL, travelingLeft, TrackLane.Left);
            lookatCenterTrackPosition = currentTrack.GetLanePosition(projectedDistance, travelingLeft, TrackLane.Center);
            lookatRightTrackPosition = currentTrack.GetLanePosition(projectedDistanceR, travelingLeft, TrackLane.Right);

            leftTrackPosition = Vehicle.PositionController.LeftTrackPosition;
            centerTrackPosition = Vehicle.PositionController.CenterTrackPosition;
            rightTrackPosition = Vehicle.PositionController.RightTrackPosition;

            // The lane value is treated as running from -1 at the left lane through 0 at the
            // centre to 1 at the right. For example, -0.25 becomes 0.75 of the way from left to
            // centre.
            if (this.trackLanePosition >= 0)
            {
                targetPosition = Vector3.Lerp(centerTrackPosition.Position, rightTrackPosition.Position, this.trackLanePosition);
                lookatTargetPosition = Vector3.Lerp(lookatCenterTrackPosition.Position, lookatRightTrackPosition.Position, this.trackLanePosition);
            }
            else
            {
                targetPosition = Vector3.Lerp(leftTrackPosition.Position, centerTrackPosition.Position, this.trackLanePosition + 1);

                lookatTargetPosition = Vector3.Lerp(lookatLeftTrackPosition.Position, lookatCenterTrackPosition.Position, this.trackLanePosition + 1);
            }

            currentHeightOffset = Vehicle.HeightController.HeightOffset;
            targetPosition.y += currentHeightOffset;
            
            if (this.Config.DepthOffsetYEnabled)
            {
                lookatTargetPosition.y += Vehicle.HeightController.HeightOffset;
            }
            else
            {
                lookatTargetPosition.y = Vehicle.transform.position.y + Vehicle.HeightController.HeightOffset;
            }

            LookAtPosition = lookatTargetPosition;
            PlacementPosition = targetPosition;
            UpVector = Vehicle.transform.up;

            LookAtPosition += Config.TargetOffset;
            // Turns the controller's camera directly. CameraController.UpdateCamera sets the
            // rotation again later in the same LateUpdate.
            Camera.transform.LookAt(LookAtPosition, UpVector);

            PlacementPosition += Vehicle.transform.right * Config.PositionOffset.x;
            PlacementPosition += Vector3.up * Config.PositionOffset.y;
            PlacementPosition += Vehicle.transform.forward * Config.PositionOffset.z;

            // Biases the up vector toward the vehicle's up. For example, with the vehicle's up
            // horizontal at (1,0,0), the sum normalises to about (0.924,0.383,0), which is 22.5°
            // from the vehicle's up toward world up.
            UpVector = (Vehicle.transform.up + Vector3.up).normalized + UpVector;
            UpVector = UpVector.normalized;


            FieldOfView = Config.FieldOfView;

            base.Update(deltaTime);

            UpdateShake();
        }

        public override void Dispose()
        {
            base.Dispose();
            StopShakeRoutine();
        }
    }
}
