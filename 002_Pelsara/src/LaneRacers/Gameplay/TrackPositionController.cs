/*
 * Moves an object along a chain of BlockTracks by distance, with a continuous lane position
 * between the left, center and right lanes. Place or SetStartLine must run first, since it sets
 * the current and starting tracks. MoveForward then advances along the center lane, moves into the
 * next block when the current one runs out, and recalculates the world position and rotation.
 * Subclasses can change MovementSpeed and react to block changes in OnBlockChanged.
 */
namespace Pelsara.LaneRacers.Gameplay
{
    using UnityEngine;
    using Blocks;

    // 트랙 위치 표시하는 용
    public class TrackPositionController : MonoBehaviour, IRaceBehaviour
    {
        public BlockTrack CurrentTrack
        {
            get
            {
                return currentTrack;
            }
        }
        // 여행중인지?
        public bool IsTravelingForward
        {
            get
            {
                return isTravelingForward;
            }
        }
        //현재의 트랙 거리
        public float CurrentDistance
        {
            get
            {
                return this.currentDistance;
            }
        }
        //통과한 블럭의 거리
        public float PassedBlockDistance
        {
            get
            {
                return this.passedBlockDistance;
            }
        }
        //간 트랙의 전체 거리
        public float RaceDistance
        {
            get
            {
                // Total distance along the route: the lengths of all blocks passed plus the
                // distance into the current one.
                return this.currentDistance + this.passedBlockDistance;
            }
        }
        //업데이트 후의 위치
        public Vector3 PositionDelta
        {
            get
            {
                // Movement made by the latest UpdatePosition call, because that call stores the
                // old position before moving.
                return base.transform.position - this.oldPosition;
            }
        }
        // 현재 트랙의 위치
        public TrackPosition CurrentTrackPosition
        {
            get
            {
                return this.currentTrackPosition;
            }
        }
        //현재 라인 위치체크
        public TrackLane CurrentLane
        {
            get
            {
                // Rounds the continuous lane position. Example: -0.6 is Left, 0.3 is Center and
                // 0.5 is Right.
                if (this.trackLanePosition <= -0.5f)
                {
                    return TrackLane.Left;
                }
                if (this.trackLanePosition >= 0.5f)
                {
                    return TrackLane.Right;
                }
                return TrackLane.Center;
            }
        }

        /// <summary>
        /// The three lane points level with currentDistance, refreshed by each UpdatePosition.
        /// </summary>
        public TrackPosition LeftTrackPosition { get; private set; }
        public TrackPosition CenterTrackPosition { get; private set; }
        public TrackPosition RightTrackPosition { get; private set; }
        public float TrackLanePosition
        {
            get
            {
                return this.trackLanePosition;
            }
            set
            {
                this.trackLanePosition = value;
            }
        }
        /// <summary>
        /// MoveForward reads this, not the field, so subclasses can change the effective speed.
        /// </summary>
        protected virtual float MovementSpeed
        {
            get
            {
                return this.movementSpeed;
            }
        }

        //스타팅 트랙
        private BlockTrack startingTrack;
        //현재 트랙
        private BlockTrack currentTrack;
        //현재 트랙 거리
        private float currentDistance;
        //지났던 블록거리(?
        private float passedBlockDistance;
        //위치 업데이트 전 전 위치
        private Vector3 oldPosition;
        //현재 트랙의 위치
        private TrackPosition currentTrackPosition;
        //라인 포지션
        private float trackLanePosition;
        // 시작 라인
        private TrackLane startLane;
        // 이동 속도
        private float movementSpeed;
        private bool isTravelingForward = true;

        public void SetMovementSpeed(float speed)
        {
            this.movementSpeed = speed;
        }

        //제일 처음 위치 잡기
        public void Place(BlockTrack track, float distance, float trackLanePosition, bool forward)
        {
            Place(track, distance, 0f, trackLanePosition, forward);
        }
        //TrackPositionController위치에 배치
        public void Place(TrackPositionController trackPositionController)
        {
            // Copies another controller's place. That track also becomes this controller's
            // starting track for wrap-around.
            Place(trackPositionController.CurrentTrack, trackPositionController.CurrentDistance, trackPositionController.passedBlockDistance,
                trackPositionController.TrackLanePosition, trackPositionController.IsTravelingForward);
        }

        //트랙 시작 배치
        public void Place(BlockTrack track, float distance, float passedBlockDistance, 
            float trackLanePosition, bool forward)
        {
            this.trackLanePosition = trackLanePosition;

            // Kept so ProgressToNextBlock has a place to return to when the chain of blocks ends.
            this.startingTrack = track;

            this.currentTrack = track;
            this.currentDistance = distance;
            this.passedBlockDistance = passedBlockDistance;
            this.isTravelingForward = forward;

            // First snaps to the rounded lane, then UpdatePosition moves to the exact lane
            // position; OnBlockChanged runs for the first block as well.
            var trackPosition = this.currentTrack.GetLanePosition(distance, forward, this.CurrentLane);
            transform.position = trackPosition.Position;
            transform.rotation = trackPosition.Rotation;

            oldPosition = transform.position;
            UpdatePosition();
            OnBlockChanged(currentTrack);
        }

        /// <summary>
        /// 시작 라인 
        /// </summary>
        /// <param name="startLine"></param>
        /// <param name="lane"></param>
        public void SetStartLine(StartLine startLine, TrackLane lane)
        {
            // The lane's enum value is used directly as the lane position.
            this.Place(startLine.Track, startLine.Distance, (float)lane, startLine.IsAlignedForward);
        }

        /// <summary>
        /// 전진 
        /// </summary>
        public virtual void MoveForward()
        {
            //움직이는 스피드 하면
            float travelingDistance = MovementSpeed*Time.fixedDeltaTime;
            //현재 거리  += 이동거리
            this.currentDistance += travelingDistance;

            //지금 길이가 중간 자동차 길이 보다 많거나 같고
            if (this.currentDistance >= this.currentTrack.GetLaneLength(TrackLane.Center) &&
                //다음 구간을 이동이 안되었다면
                !ProgressToNextBlock())
            {
                return;
            }

            UpdatePosition();
        }

        //지금 움직인거
        private void UpdatePosition()
        {
            oldPosition = transform.position;
            //현재 트랙 라인 포지션
            float trackLanePosition = this.trackLanePosition;

            //왼쪽의 거리
            float leftDistance = currentTrack.GetProjectedDistance(currentDistance, isTravelingForward, TrackLane.Center, 
                TrackLane.Left);
            // 오른쪽 거리
            float rightDistance = currentTrack.GetProjectedDistance(currentDistance, isTravelingForward, TrackLane.Center, 
                TrackLane.Right);

            //현재 트랙의 왼쪽, 센터, 오른쪽 트랙
            LeftTrackPosition = currentTrack.GetLanePosition(leftDistance, isTravelingForward, TrackLane.Left);
            CenterTrackPosition = currentTrack.GetLanePosition(currentDistance, isTravelingForward, TrackLane.Center);
            RightTrackPosition = currentTrack.GetLanePosition(rightDistance, isTravelingForward, TrackLane.Right);

            //포지션이 0도 이상이면
            if (trackLanePosition >= 0)
            {
                //트랙 포지션의 위치 = 가운데서부터 오른쪽 위치, 가운데서부터 오른쪽 회전값
                currentTrackPosition.Position = Vector3.LerpUnclamped(CenterTrackPosition.Position, 
                    RightTrackPosition.Position, trackLanePosition);
                currentTrackPosition.Rotation = Quaternion.LerpUnclamped(CenterTrackPosition.Rotation, 
                    RightTrackPosition.Rotation, trackLanePosition);
            }
            //아니면
            else
            {
                //트랙 포지션의 위치 = 왼쪽에서부터 가운데 위치, 왼쪽에서부터 가운데 회전값
                currentTrackPosition.Position = Vector3.LerpUnclamped(LeftTrackPosition.Position, 
                    CenterTrackPosition.Position, trackLanePosition + 1);
                currentTrackPosition.Rotation = Quaternion.LerpUnclamped(LeftTrackPosition.Rotation, 
                    CenterTrackPosition.Rotation, trackLanePosition + 1);
            }

            //위치 포지션을 
            transform.position = currentTrackPosition.Position;
            transform.rotation = currentTrackPosition.Rotation;
        }

        //다음 블럭으로 넘어갔다면
        private bool ProgressToNextBlock()
        {
            //지나친 블럭 = 가운데 블럭의 거리
            passedBlockDistance += currentTrack.GetLaneLength(TrackLane.Center);
            // 현재 트랙 - 중간
            currentDistance -= currentTrack.GetLaneLength(TrackLane.Center);
            // The next block also reports, through the out parameter, which way to travel on it.
            currentTrack = currentTrack.GetNextBlockTrack(isTravelingForward, out isTravelingForward);

            if (currentTrack == null)
            {
                // At the end of the chain, travel wraps to the starting track: forward if its
                // block has an outgoing connection, otherwise backward.
                currentTrack = startingTrack;
                if (currentTrack.Block.OutConnection.Connection != null) isTravelingForward = true;
                else isTravelingForward = false;
            }
            OnBlockChanged(currentTrack);
            return true;
        }

        virtual protected void OnBlockChanged(BlockTrack current)
        {
        }

        public virtual void OnReset()
        {
        }
        public virtual void OnRaceFinished()
        {
        }
        public virtual void OnRaceQuit()
        {
        }
        public virtual void OnRaceStart()
        {
        }
        public virtual void OnUpdate()
        {
        }
        public void OnFixedUpdate()
        {
        }
    }
}
