/*
 * Moves a vehicle's height through ramp jumps and falls by changing
 * TrackHeightController.HeightOffset each fixed update. The height controller's grounded events
 * switch modes: landing ends a jump or fall, and leaving the ground without a jump starts a fall.
 * Velocity is read by TrackRotationController to pitch the vehicle in the air.
 */
namespace Pelsara.LaneRacers.Gameplay
{
    using UnityEngine;
    //높이 조절
    [RequireComponent(typeof(TrackHeightController))]
    public class TrackJumpController : MonoBehaviour, IRaceBehaviour
    {
        /// <summary>
        /// 움직임 방향
        /// </summary>
        public float Velocity { get; private set; }

        [SerializeField]
        private float fallAcceleration = 0.5f;

        private TrackHeightController heightController;
        private bool isJumping;
        private bool isFalling;
        private float startJumpVelocity;
        /// <summary>
        /// Distance covered since takeoff; it starts at the ramp offset and grows with the parent's
        /// actual movement.
        /// </summary>
        private float currentTravelDistance;
        private float travelDistance = 30.0f;

        /// <summary>
        /// Parent position at the end of the last fixed update, kept even on the ground, so the
        /// first jump step has a valid origin.
        /// </summary>
        private Vector3 previousPosition;

        private void Awake()
        {
            heightController = GetComponent<TrackHeightController>();
            heightController.OnGroundStateChanged += OnGroundedStateChanged;
        }

        private void Start()
        {
            // Runs the handler once so a vehicle that starts off the ground begins falling.
            OnGroundedStateChanged(heightController);
        }

        private Transform GetTargetTransform()
        {
            return heightController.Target.parent;
        }

        private void OnGroundedStateChanged(TrackHeightController controller)
        {
            if (isJumping && controller.IsGrounded)
            {
                isJumping = false;
            }

            if (isFalling && controller.IsGrounded)
            {
                isFalling = false;
            }

            if (!isJumping && !isFalling && !controller.IsGrounded)
            {
                StartFall();
            }
        }

        /// <summary>
        /// 램프 점프를 시작시
        /// </summary>
        /// <param name="startOFfset"></param>
        /// <param name="launchAngle"></param>
        /// <param name="launchDistance"></param>
        public void StartRampJump(float startOFfset, float launchAngle, float launchDistance)
        {
            if (isJumping) return;
            currentTravelDistance = startOFfset;
            travelDistance = launchDistance;
            // Velocity during a jump is a slope: height gained per unit of distance. A 45 degree
            // launch gives 1.
            startJumpVelocity = Mathf.Tan(launchAngle*Mathf.Deg2Rad);
            isJumping = true;
        }

        public void OnUpdate()
        {
        }

        public void OnFixedUpdate()
        {
            if (isJumping)
            {
                UpdateJump();
            }
            else if (isFalling)
            {
                UpdateFall();
            }
            //이전 위치 = 타겟의 위치
            previousPosition = GetTargetTransform().position;
        }

        /// <summary>
        /// The arc depends on distance, not time. Example: travelDistance 30 and a 45 degree launch
        /// give a slope of 1 at the start, 0 at 15 (the apex) and -1 at 30 and beyond, because the
        /// distance is clamped.
        /// </summary>
        private void UpdateJump()
        {
            //타겟의 트랜스폼의 위치
            Vector3 position = GetTargetTransform().position;
            //점점 하락
            float deltaHeight = previousPosition.y - position.y;

            float stepDistance = Vector3.Distance(previousPosition, position);
            //현재 이동거리 체크
            currentTravelDistance += stepDistance;
            //지금까지 이동한 거래를 0 - 이동거리 사이로 제한
            float traveledClampedDistance = Mathf.Clamp(currentTravelDistance, 0, travelDistance);

            float jumpProgress = 1 - traveledClampedDistance/ (travelDistance / 2.0f);
            Velocity = startJumpVelocity*jumpProgress;
            // Adding deltaHeight cancels the parent's own vertical movement, so the target's world
            // height only follows the arc.
            float heightOffset = Velocity*stepDistance + deltaHeight;
            heightController.HeightOffset += heightOffset;
        }

        private void StartFall()
        {
            if (heightController.PrevGroundHeightDiff <= 0)
            {
                Velocity = 0;
            }
            else
            {
                // Ground that rose last step launches the vehicle upward. Example: 0.1 over a
                // fixedDeltaTime of 0.02 gives 5 per second; flat or falling ground gives 0.
                Velocity = heightController.PrevGroundHeightDiff/Time.fixedDeltaTime;
            }
            isFalling = true;
        }

        private void UpdateFall()
        {
            // Integrates gravity per step; HeightController stops the drop at the ground and its
            // landing event clears isFalling.
            Velocity -= fallAcceleration* Time.fixedDeltaTime;
            heightController.HeightOffset += Velocity*Time.fixedDeltaTime;
        }

        public void OnReset()
        {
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
    }
}
