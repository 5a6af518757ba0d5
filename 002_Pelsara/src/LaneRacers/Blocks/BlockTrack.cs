/*
 * Samples positions along a block's three lane splines and carries a distance on into the
 * connected blocks. Lookups go through Block's connections: when a distance runs past the current
 * block's lane length, the remainder is handled by the next BlockTrack in the travel direction.
 * Backward travel samples the mirrored lane and measures from the spline's end. The editor helpers
 * build the left, centre and right splines from the block's in and out edges. They can also
 * realign the side splines to the centre spline, 2 units to either side.
 */
using Pelsara.LaneRacers.Blocks;
using Pelsara.Splines;
using UnityEngine;

namespace Pelsara.LaneRacers.Blocks
{
    [RequireComponent(typeof(Block))]
    public class BlockTrack : MonoBehaviour
    {
        [SerializeField]
        private Block block;
        [SerializeField]
        private BiarcSpline centerSpline;
        [SerializeField]
        private BiarcSpline rightSpline;
        [SerializeField]
        private BiarcSpline leftSpline;

        public Block Block => block ?? (block = GetComponent<Block>());
        public bool HasSplines => centerSpline != null;

        public BiarcSpline GetSpline(TrackLane trackType)
        {
            switch (trackType)
            {
                case TrackLane.Left:
                    return leftSpline;
                case TrackLane.Right:
                    return rightSpline;
                case TrackLane.Center:
                default:
                    return centerSpline;
            }
        }

        public BlockTrack GetNextBlockTrack(bool forward, out bool isNextForward)
        {
            // The next track is the block joined at the out end when going forward and at the in
            // end when going backward.
            var connect = Block.GetConnection(forward);
            var last = connect.Connection;
            if (last != null)
            {
                // Entering the next block through its in connection means moving forward through
                // it; entering through its out connection means moving backward.
                isNextForward = last == last.Parent.InConnection;
                return last.Parent.Track;
            }
            // With no neighbour the direction is passed back unchanged and the caller gets null.
            isNextForward = forward;
            return null;
        }
        public TrackPosition GetLanePosition(float distance, bool forward, TrackLane lane)
        {
            var sampleLane = lane;
            if (!forward)
            {
                // Backwards, a side lane is sampled as the lane with the negated enum value, while
                // Center stays as it is.
                sampleLane = lane == TrackLane.Center ? lane : (TrackLane)(-(int)lane);
            }
            var length = GetLaneLength(sampleLane);
            // The loop body runs at most once because both branches leave it. Example: lane length
            // 10 and distance 13 gives distance 3 in the next block. With no next block the
            // distance is clamped to 10, the lane's end.
            while (distance > length)
            {
                var nextTrack = GetNextBlockTrack(forward, out forward);
                if (nextTrack == null)
                {
                    distance = length;
                    break;
                }
                else
                {
                    distance -= length;
                    // The unmirrored lane is passed on, because the next block works out its own
                    // mirroring from the new direction.
                    return nextTrack.GetLanePosition(distance, forward, lane);
                }
            }

            TrackPosition position;
            var laneSpline = GetSpline(sampleLane);
            if (forward)
            {
                var point = laneSpline.GetDPoint(distance);
                position.Position = laneSpline.transform.TransformPoint(point.position);
                position.Rotation = laneSpline.transform.rotation * point.rotation;
            }
            else
            {
                // Backward distance is measured from the spline's end, and the rotation is rebuilt
                // to look along the point's back direction so it faces the travel direction.
                var lengthFromEnd = laneSpline.TotalLength - distance;
                var point = laneSpline.GetDPoint(lengthFromEnd);
                position.Position = laneSpline.transform.TransformPoint(point.position);
                position.Rotation = laneSpline.transform.rotation * Quaternion.LookRotation(point.GetBack(), point.GetUp());
            }
            return position;
        }

        public TrackPosition GetProjectedPoint(float distance, bool forward, TrackLane fromLane, TrackLane toLane)
        {
            // The distance is first converted to the matching distance on the target lane, then
            // that lane is sampled.
            var projectDistance = GetProjectedDistance(distance, forward, fromLane, toLane);
            return GetLanePosition(projectDistance, forward, toLane);
        }
        public float GetProjectedDistance(float distance, bool forward, TrackLane fromLane, TrackLane toLane)
        {
            var sampleFromLane = fromLane;
            var sampleToLane = toLane;
            if (!forward)
            {
                sampleFromLane = fromLane == TrackLane.Center ? fromLane : (TrackLane)(-(int)fromLane);
                sampleToLane = toLane == TrackLane.Center ? toLane : (TrackLane)(-(int)toLane);
            }
            var sourceLane = GetSpline(sampleFromLane);
            var targetLane = GetSpline(sampleToLane);
            var totalDistance = 0.0f;
            var length = GetLaneLength(sampleFromLane);
            // Runs at most once. The part past this block is projected in the next block and
            // added, and the part inside is clamped to this lane's length. With no next block the
            // overflow adds nothing.
            while (distance > length)
            {
                var nextTrack = GetNextBlockTrack(forward, out forward);
                if (nextTrack != null)
                {
                    var remainingLength = distance - length;
                    totalDistance += nextTrack.GetProjectedDistance(remainingLength, forward, fromLane, toLane);
                }
                distance = length;
                break;
            }
            // Projects this block's share of the distance from the source spline onto the target
            // spline.
            totalDistance += BiarcSplineUtility.ProjectDistanceOnto(sourceLane, targetLane, distance);
            return totalDistance;
        }
        public float GetLaneLength(TrackLane lane) => GetSpline(lane).TotalLength;

        public bool CanSwitchLanes(float distance, bool forward, TrackLane from, TrackLane to, float maxDifference)
        {
            // Both lanes are sampled at the point matching the same centre-lane distance.
            var fromPos = GetProjectedPoint(distance, forward, TrackLane.Center, from);
            var targerPos = GetProjectedPoint(distance, forward, TrackLane.Center, to);
            var vec = targerPos.Position - fromPos.Position;
            // The gap between the lanes is turned into the from-lane's local frame, and only its
            // vertical part is tested. A 0.3 unit height step with maxDifference 0.5 allows the
            // switch.
            return Mathf.Abs((Quaternion.Inverse(fromPos.Rotation) * vec).y) <= maxDifference;
        }

        public void AlignToCenterSpline()
        {
            // Side splines sit 2 units to the left and right of the centre spline.
            AlignSplinePoints(centerSpline, leftSpline, -2);
            AlignSplinePoints(centerSpline, rightSpline, 2);
        }

        public void GenerateSplines()
        {
            leftSpline = GenerateOrResetSpline(leftSpline, "Track_LEFT", -2);
            centerSpline = GenerateOrResetSpline(centerSpline, "Track_CENTER", 0);
            rightSpline = GenerateOrResetSpline(rightSpline, "Track_RIGHT", 2);
        }

        /// <summary>
        /// A new spline is created as a child object, while an existing one is emptied and reused.
        /// Either way it is set to non-looping and aligned to the block's edges.
        /// </summary>
        private BiarcSpline GenerateOrResetSpline(BiarcSpline spline, string name, float offset)
        {
            if (spline == null)
            {
                spline = GenerateNewSpline<BiarcSpline>(name);
            }
            else
            {
                spline.RemoveAll();
            }
            spline.IsLooping = false;
            AlignSplinePoints(spline, offset);
            return spline;
        }

        private T GenerateNewSpline<T>(string name) where T : Spline
        {
            var newObject = new GameObject(name);
            // Passing false keeps local values, so the new object sits at the block's own position
            // and rotation.
            newObject.transform.SetParent(transform, false);

            T newSpline = newObject.AddComponent<T>();
            newSpline.AddSegment();
            return newSpline;
        }

        private void AlignSplinePoints(Spline spline, float offset)
        {
            var start = Block.InConnection.Edge;
            // The start and end points are shifted sideways along each edge's right axis by the
            // lane offset.
            var startPos = start.position + start.Right * offset;
            spline.SetSplinePoint(0, new SplinePoint() { position = startPos, rotation = Quaternion.identity, scale = Vector3.zero }, false);
            var end = Block.OutConnection.Edge;
            var endPos = end.position + end.Right * offset;
            spline.SetSplinePoint(spline.PointsPerSegment - 1, new SplinePoint() { position = endPos, rotation = Quaternion.identity, scale = Vector3.zero }, false);

            if (spline.PointsPerSegment == 4)
            {
                //for biarc splines we need to define the connection points
                spline.SetSplinePoint(1, new SplinePoint() { position = startPos + start.Forward * 2, rotation = Quaternion.identity, scale = Vector3.zero }, false);
                // The inner control points sit 2 units ahead of the start and 4 units behind the
                // end, along each edge's forward direction.
                spline.SetSplinePoint(spline.PointsPerSegment - 2, new SplinePoint() { position = endPos - end.Forward * 4, rotation = Quaternion.identity, scale = Vector3.zero }, false);
            }
        }

        private void AlignSplinePoints(BiarcSpline source, BiarcSpline target, float offset)
        {
            // Every point is copied from the source first, so points that are not moved below keep
            // the source's positions.
            CopySplinePoints(source, target);

            // Segment boundaries lie at index i × (PointsPerSegment − 1), so with 4 points per
            // segment that is 0, 3, 6 and so on. The <= also reaches the final end point, and only
            // these boundary points are offset.
            for (int i = 0; i <= source.SegmentCount; i++)
            {
                var index = i * (source.PointsPerSegment - 1);

                var distance = source.GetDistanceFromIndex(index);
                var point = source.GetDPoint(distance);

                var targetPoint = target.GetSplinePoint(index);
                targetPoint.position = point.position + point.rotation * (Vector3.right * offset);
                target.SetSplinePoint(index, targetPoint, false);
            }
        }

        private void CreateEqualSegmentCount(Spline source, Spline target)
        {
            // Example: a source with 3 segments and a target with 1 adds 2 to the target; 1
            // against 3 gives -2 and removes the last 2.
            var diff = source.SegmentCount - target.SegmentCount;
            if (diff > 0)
            {
                for (int i = 0; i < diff; i++)
                {
                    target.AddSegment();
                }
            }
            else if (diff < 0)
            {
                for (int i = diff; i < 0; i++)
                {
                    target.RemoveLastSegment();
                }
            }
        }

        private void CopySplinePoints(Spline source, Spline target)
        {
            // Segment counts are matched first so the target has a slot for every source point
            // index.
            CreateEqualSegmentCount(source, target);

            for (int i = 0; i < source.PointCount; i++)
            {
                target.SetSplinePointSimple(i, source.GetSplinePoint(i));
            }
        }
    }
}
