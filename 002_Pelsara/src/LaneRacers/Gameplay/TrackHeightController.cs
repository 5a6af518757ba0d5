/*
 * Keeps a vehicle's visual target at the right height above the track. It finds the ground under
 * the target with a downward sphere cast, and it reports landing and takeoff through
 * OnGroundStateChanged. TrackJumpController and abilities write HeightOffset and
 * AbilityHeightOffset; OnFixedUpdate then finds the ground, lifts the height to at least ground
 * plus ability offset, updates the grounded state and moves the target. Setup must run before
 * OnFixedUpdate, because the ground check reads the follow controller's lane.
 */
namespace Pelsara.LaneRacers.Gameplay
{
    using UnityEngine;
    using System;
    using Blocks;

    public class TrackHeightController : MonoBehaviour, IRaceBehaviour
    {
        /// <summary>
        /// 땅 접지 상태가 바뀌었을때
        /// </summary>
        public event Action<TrackHeightController> OnGroundStateChanged;

        public Transform Target => target;
        /// <summary>
        /// Highest HeightOffset since the last landing; it is reset to 0 on landing.
        /// </summary>
        public float PeakHeightOffset { get; private set; }
        /// <summary>
        /// Height of the target above its parent; jumps and falls change it, and it never drops
        /// below GroundHeight plus AbilityHeightOffset after a fixed update.
        /// </summary>
        public float HeightOffset { get; set; }
        public float AbilityHeightOffset { get; set; }
        public float GroundHeight { get; set; }
        /// <summary>
        /// Ground change from the last fixed update; the next cast is lengthened by it, and
        /// TrackJumpController turns it into takeoff speed.
        /// </summary>
        public float GroundHeightDiff { get; private set; }
        public float PrevGroundHeightDiff { get; private set; }
        /// <summary>
        /// Tag of the track object found below, or null when there is none; the value "Slope"
        /// changes the grounding and obstacle rules.
        /// </summary>
        public string GroundType { get; private set; }
        public bool IsGrounded { get; private set; }
        public Vector3 GroundNormal { get; private set; }

        private TrackFollowController followController;

        [SerializeField]
        private Transform target;
        [SerializeField]
        private LayerMask groundLayer;
        [SerializeField]
        private float rayRadius;
        [SerializeField]
        private float rayLength;
        /// <summary>
        /// 오브젝트 유형
        /// </summary>
        private string previousGroundType;

        /// <summary>
        /// 현재 타겟의 높이조절
        /// </summary>
        /// <param name="followController"></param>
        public void Setup(TrackFollowController followController)
        {
            this.followController = followController;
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

        public void OnReset()
        {
        }

        public void OnUpdate()
        {
        }

        /// <summary>
        /// 타겟의 위치 재배치 
        /// </summary>
        /// <param name="heightOffset"></param>
        /// <param name="groundHeight"></param>
        public void Place(float heightOffset, float groundHeight)
        {
            // Does not move the target; it only takes effect on the next UpdateVerticalPosition.
            GroundHeight = groundHeight;
            HeightOffset = heightOffset;
            UpdateGroundedState();
        }

        public void OnFixedUpdate()
        {
            // The ground must be found first, so the height limit and grounded state below use
            // this step's ground.
            UpdateMinHeightOffset();
            // 현재 타겟의 최대 높이 체크 : 땅 높이 + 어빌리지 높이, 높이 + 어빌리지 높이 비교
            HeightOffset = Mathf.Max(GroundHeight + AbilityHeightOffset, HeightOffset);
            // 현재 타겟의 높이 체크 : 기존 높이, 높이 비교
            PeakHeightOffset = Mathf.Max(PeakHeightOffset, HeightOffset);
            UpdateGroundedState();
            UpdateVerticalPosition();
        }

        /// <summary>
        /// 타겟 위치 조절
        /// </summary>
        public void UpdateVerticalPosition()
        {
            // 타겟 위치 = 타겟(위치) 부모(위치) + 높이 체크
            var position = target.parent.position;
            // World y is added to the parent's position, so the parent's rotation does not tilt
            // the offset.
            position.y += HeightOffset;
            target.position = position;
        }

        /// <summary>
        /// Raises the event on each change. Landing happens when the height reaches the ground;
        /// takeoff happens when it rises above it.
        /// </summary>
        private void UpdateGroundedState()
        {
            // 타겟의 높이 <= 땅의 높이
            if (HeightOffset <= GroundHeight && !IsGrounded)
            {
                // 땅으로 상태 전환
                IsGrounded = true;
                if (OnGroundStateChanged != null)
                {
                    OnGroundStateChanged(this);
                }

                // 피크
                PeakHeightOffset = 0f;
                return;
            }
            // 타겟의 높이 > 땅의 높이
            if (HeightOffset > GroundHeight && IsGrounded)
            {
                IsGrounded = false;
                if (OnGroundStateChanged != null)
                {
                    OnGroundStateChanged(this);
                }
                return;
            }

            //기존 높이 타입 == 경사로 && 오브젝트 유형 != 경사로
            if (previousGroundType == "Slope" && GroundType != "Slope")
            {
                // Leaving a slope counts as takeoff even at ground height; TrackJumpController
                // then starts a fall with upward speed taken from the slope's climb, and a later
                // call grounds the target again.
                IsGrounded = false;
                if (OnGroundStateChanged != null)
                {
                    OnGroundStateChanged(this);
                }
            }
        }

        /// <summary>
        /// 현재 타겟의 최소 높이를 업데이트
        /// </summary>
        private void UpdateMinHeightOffset()
        {
            //전의 오브젝트타입
            previousGroundType = GroundType;
            //전의 땅높이체크
            PrevGroundHeightDiff = GroundHeightDiff;
            //오브젝트타입
            GroundType = null;

            //전의 땅높이
            float previousGroundHeight = GroundHeight;
            //다시 땅의 높이
            GroundHeight = 0;

            // Example: rayLength 2, rayRadius 0.5 and last diff 0 give 2.5; the cast starts 1.25
            // above the target and sweeps 2.5 down, so it finds ground slightly above or below. A
            // rising ground lengthens the next cast.
            var raylengthDistance = rayLength + PrevGroundHeightDiff + rayRadius;
            var halfUpRayDistance = target.up * (raylengthDistance/2);
            var ray = new Ray(target.position + halfUpRayDistance, -target.up);

            RaycastHit hit;

            //레이 발사 시 닿은 물체가 있다면
            if (Physics.SphereCast(ray, rayRadius, out hit, raylengthDistance, groundLayer))
            {
                Debug.DrawLine(ray.origin, ray.origin + ray.direction * raylengthDistance, Color.green, 1f);
                Debug.DrawLine(ray.origin, hit.point, Color.red, 1f);

                //TrackObject의 컴포넌트를 가져와서
                var trackObject = hit.rigidbody.GetComponent<TrackObject>();
                // A surface that is not a track object or misses the vehicle's lane returns early.
                // GroundHeight stays 0, GroundType null, and GroundHeightDiff and GroundNormal
                // keep their last values.
                if (trackObject == null || !trackObject.IsOccupiedLane(followController.PositionController.CurrentLane))
                {
                    return;
                }

                //닿은 위치만큼의 이동거리
                var localPosition = target.InverseTransformPoint(hit.point);

                //타겟의 로컬 위치 += 닿은 위치만큼의 이동거리y축
                float heightOffset = target.localPosition.y + localPosition.y;
                // Surfaces below the parent level are ignored, leaving GroundHeight 0.
                if (heightOffset < 0) return;

                var obstacle = hit.rigidbody.GetComponent<Obstacle>();
                if (obstacle != null)
                {
                    //타겟의 높이 offset + 반경 < 높이오프셋 && 
                    if (!obstacle.CompareTag("Slope") && previousGroundType != "Slope" && 
                        heightOffset > HeightOffset + rayRadius && heightOffset > previousGroundHeight + rayRadius)
                    {
                        // Not on a slope and more than rayRadius above both the current height and
                        // the last ground means the obstacle is a wall to crash into, not a
                        // surface to climb, so it is not used as ground.
                        return;
                    }
                    // The vehicle stands on this obstacle, so the obstacle must not also classify
                    // it as a hit.
                    obstacle.IgnoreTarget(followController);
                }

                GroundHeight = heightOffset;
                GroundNormal = hit.normal;
                GroundType = trackObject.tag;
            }
            else
            {
                GroundNormal = Vector3.up;
            }

            GroundHeightDiff = GroundHeight - previousGroundHeight;
            // Changes of 0.1 or less keep the old height. Example: 1.0 to 1.08 stays 1.0, while
            // GroundHeightDiff still records 0.08.
            if (Mathf.Abs(GroundHeightDiff) <= 0.1f)
            {
                GroundHeight = previousGroundHeight;
            }
        }
    }
}
