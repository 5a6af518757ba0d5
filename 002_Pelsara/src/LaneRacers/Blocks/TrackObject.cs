/*
 * Places an object on a track lane and keeps it there, and reports which lanes the object blocks.
 * UpdatePosition does nothing until a track is assigned. Once one is, it turns the object's design
 * distance into a lane position, shifts it sideways by the offset direction, and optionally drops
 * it onto obstacle geometry with a downward raycast. Start can flip the object 180 degrees when
 * its block is not forward connected. The occupied-lane list is built on the first query and kept
 * until the component is disabled.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Pelsara.LaneRacers.Blocks
{
    public class TrackObject : MonoBehaviour
    {
        /// <summary>
        /// The ray starts this far above the track point and is cast the same length downward, so
        /// it can only hit surfaces between the track point and this height above it.
        /// </summary>
        private const float RAY_LENGTH = 10f;

        [Header("Track")]
        [SerializeField]
        private BlockTrack track;

        [SerializeField]
        private TrackLane lane;

        [SerializeField]
        private Direction offsetDirection;

        [SerializeField]
        private bool canBeElevated;

        [SerializeField]
        private bool alignAtStart;

        [SerializeField]
        private float distance;

        [SerializeField]
        private bool alignForward = true;

        /// <summary>
        /// This cache is filled by the first GetOccupiedLanes call and cleared only in OnDisable,
        /// so changing Lane or OffsetDirection while the object is enabled leaves it stale.
        /// </summary>
        private List<TrackLane> cachedOccupiedLanes = new List<TrackLane>();

        public BlockTrack Track
        {
            get { return track; }
            set { track = value; }
        }

        public TrackLane Lane
        {
            get { return lane; }
            set { lane = value; }
        }

        public Direction OffsetDirection
        {
            get { return offsetDirection; }
            set { offsetDirection = value; }
        }

        public bool IsAlignedForward
        {
            get { return alignForward; }
            set { alignForward = value; }
        }

        public float Distance
        {
            get { return distance; }
            set { distance = value; }
        }

        public bool CanBeElevated
        {
            get { return canBeElevated; }
            set { canBeElevated = value; }
        }

        protected virtual void Start()
        {
            if (alignAtStart)
            {
                AlignToTrack();
            }
        }

        protected virtual void OnDisable()
        {
            cachedOccupiedLanes.Clear();
        }

        /// <summary>
        /// Only Start calls this, and only when alignAtStart is set. It does nothing without a
        /// track, and it rotates about the local Y axis, so the flip adds to whatever rotation the
        /// object already has.
        /// </summary>
        private void AlignToTrack()
        {
            if (track != null && !track.Block.IsForwardConnected)
            {
                // Flip object to match track orientation.
                transform.Rotate(
                    0f,
                    180f,
                    0f,
                    Space.Self
                    );
            }
        }

        /// <summary>
        /// The track is dereferenced without a check, so callers must make sure it is assigned;
        /// UpdatePosition does. The sideways shift is the enum's integer value in world units along
        /// the lane rotation's local X axis: a value of 0 gives no shift and -1 gives one unit the
        /// other way.
        /// </summary>
        public TrackPosition GetTrackPosition()
        {
            // The design distance is passed together with the center lane and this object's lane,
            // and the result is the distance actually used on this lane.
            float actualDistance = track.GetProjectedDistance(distance, alignForward, TrackLane.Center, lane);

            // Find position based on design distance.
            TrackPosition position = track.GetLanePosition(actualDistance, alignForward, lane);

            // Apply offset.
            var offsetVector = position.Rotation * new Vector3((int) offsetDirection * 2 * 0.5f, 0, 0);

            // The rotation is kept as the lane's rotation; only the position gets the sideways
            // shift.
            return new TrackPosition
            {
                Position = position.Position + offsetVector,
                Rotation = position.Rotation,
            };
        }

        /// <summary>
        /// This writes both the world position and the rotation, overriding any manual placement,
        /// and it is a no-op while Track is null.
        /// </summary>
        public void UpdatePosition()
        {
            if (track == null)
            {
                return;
            }

            TrackPosition point = GetTrackPosition();

            // Elevation changes only the position; the rotation still follows the lane.
            if (canBeElevated)
            {
                point = GetHeightOffset(point);
            }

            transform.position = point.Position;
            transform.rotation = point.Rotation;
        }

        /// <summary>
        /// When nothing on the obstacle mask is hit within RAY_LENGTH, the point comes back
        /// unchanged.
        /// </summary>
        private TrackPosition GetHeightOffset(TrackPosition point)
        {
            var ray = new Ray(point.Position + point.Up * RAY_LENGTH, -point.Up);

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, RAY_LENGTH, Layers.OBSTACLE_MASK))
            {
                // Hit occured so we found position!
                point.Position = hit.point;
            }

            return point;
        }

        /// <summary>
        /// The cached list itself is returned, not a copy, so callers must not modify it. Lanes are
        /// handled as integers in the range -1..1, and a neighbour is added only if it stays inside
        /// that range. For example, an integer lane of 1 with a Right offset gives 2, which is
        /// rejected, so only the object's own lane is listed. An integer lane of 0 with a Left
        /// offset adds lane -1.
        /// </summary>
        public List<TrackLane> GetOccupiedLanes()
        {
            if (cachedOccupiedLanes.Count > 0)
            {
                return cachedOccupiedLanes;
            }

            // The object's own lane is always the first entry, so once the cache is built it is
            // never empty and later calls take the early return.
            cachedOccupiedLanes.Add(lane);

            // Check if second lane occupied.
            int intLane = (int) lane;

            if (offsetDirection == Direction.Right)
            {
                int lanePositive = intLane + 1;
                if (lanePositive <= 1 && lanePositive >= -1 && lanePositive != intLane)
                {
                    cachedOccupiedLanes.Add((TrackLane) lanePositive);
                }
            }
            else if (offsetDirection == Direction.Left)
            {
                int laneNegative = intLane - 1;
                if (laneNegative <= 1 && laneNegative >= -1 && laneNegative != intLane)
                {
                    cachedOccupiedLanes.Add((TrackLane) laneNegative);
                }
            }

            return cachedOccupiedLanes;
        }

        /// <summary>
        /// The parameter hides the lane field; membership is checked against the cached list.
        /// </summary>
        public bool IsOccupiedLane(TrackLane lane)
        {
            return GetOccupiedLanes().Contains(lane);
        }
    }
}
