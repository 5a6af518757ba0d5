/*
 * Pitches a vehicle's visual target to match the track. On the ground it aligns with the ground
 * normal from TrackHeightController; in the air it maps TrackJumpController's Velocity to a
 * nose-up or nose-down angle. Both paths turn at most maxRotationSpeed degrees per second. Setup
 * must run before UpdateRotation, which the vehicle calls itself; OnFixedUpdate does nothing here.
 */
namespace Pelsara.LaneRacers.Gameplay
{
    using UnityEngine;

    public class TrackRotationController : MonoBehaviour, IRaceBehaviour
    {
        [SerializeField]
        private Transform target;
        private TrackFollowController trackFollowController;
        [SerializeField]
        private float velocityClampMax = 2;
        [SerializeField]
        private float velocityClampMin = -2;
        [SerializeField]
        private float dropAngle = -30;
        [SerializeField]
        private float stableAngle = 5;
        /// <summary>
        /// Nose-up angle at the fastest climb; unlike the other angles it is not exposed in the
        /// inspector.
        /// </summary>
        private float startAngle = 20;
        [SerializeField]
        private float maxRotationSpeed = 360;

        public Transform GetRotationLayer()
        {
            return target;
        }

        public void Setup(TrackFollowController trackFollowController)
        {
            this.trackFollowController = trackFollowController;
        }

        public void UpdateRotation()
        {
            if (trackFollowController.HeightController.IsGrounded)
            {
                UpdateGroundedRotation();
            }
            else
            {
                //에어 타입
                UpdateAirRotation();
            }
        }

        /// <summary>
        /// 타겟의 회전
        /// </summary>
        private void UpdateGroundedRotation()
        {
            //타겟의 땅에 닿은 노멀
            var normal = trackFollowController.HeightController.GroundNormal;
            Quaternion destination = Quaternion.identity;
            // Flat ground, whose normal is exactly up, keeps the identity target.
            if (normal != Vector3.up)
            {
                Vector3 normalization = trackFollowController.transform.forward;
                // The first cross product gives the sideways axis of the ground; the second gives
                // the ground's forward direction along the slope.
                Vector3 cross1 = Vector3.Cross(normal, normalization);
                Vector3 cross2 = Vector3.Cross(cross1, normal);
                Vector3 direction = trackFollowController.transform.TransformDirection(cross2);
                var euler = Quaternion.LookRotation(direction).eulerAngles;
                // Only the pitch is kept, so steering and roll come from the parent, not from this
                // layer.
                destination = Quaternion.Euler(euler.x, 0, 0);
            }
            float rotationSpeed = maxRotationSpeed*Time.deltaTime;

            //최대 각도 델타를 사용합니다. 
            target.localRotation = Quaternion.RotateTowards(target.localRotation, destination, rotationSpeed);
        }

        private void UpdateAirRotation()
        {
            var forward = trackFollowController.transform.forward;
            var up = trackFollowController.transform.up;

            var velocity = trackFollowController.JumpController.Velocity;
            float startAngleVal, finishAngleVal, t;
            // Example with the defaults: velocity 2 or more gives startAngle 20, velocity 0 gives
            // stableAngle 5, and velocity -1 gives t 0.5 and about -12.5 degrees, down to
            // dropAngle -30 at -2.
            if (velocity >= 0)
            {
                startAngleVal = startAngle;
                finishAngleVal = stableAngle;
                var magnitude = Mathf.Clamp(velocity, 0, velocityClampMax);
                t = 1 - magnitude/velocityClampMax;
            }
            else
            {
                startAngleVal = stableAngle;
                finishAngleVal = dropAngle;
                var magnitude = Mathf.Clamp(velocity, velocityClampMin, 0);
                t = magnitude/velocityClampMin;
            }
            var outAngle = Mathf.LerpAngle(startAngleVal, finishAngleVal, t);
            // A negative angle turns forward away from up, pointing the nose down.
            var direction = Vector3.RotateTowards(forward, up, outAngle*Mathf.Deg2Rad, 0);
            var destination = Quaternion.LookRotation(direction);
            var rotationSpeed = maxRotationSpeed*Time.deltaTime;

            // Sets world rotation in the air, while the ground path sets local rotation.
            target.rotation = Quaternion.RotateTowards(target.rotation, destination, rotationSpeed);
        }

        public void OnReset()
        {
            target.localRotation = Quaternion.identity;
        }


        public void OnRaceStart()
        {
        }

        public void OnRaceFinished()
        {
        }

        public void OnRaceQuit()
        {
        }

        public void OnUpdate()
        {
        }


        public void OnFixedUpdate()
        {
        }
    }
}
