/*
 * Checks BiarcSpline distance sampling through splines built on bare GameObjects: points along
 * straights and quarter-circle turns, clamping at both ends, projecting a distance onto a parallel
 * lane, and a backward BlockTrackCaster cast that crosses from a turn into the block connected
 * before it. Points are placed in a block's local space and turned into world space through its
 * transform. Expected values come from circle geometry, so each case lays out its control points
 * as one or two segments of a straight or a quarter turn.
 */
using System.Collections.Generic;
using System.Reflection;
using Pelsara.LaneRacers.Blocks;
using Pelsara.Splines;
using UnityEngine;
using Xunit;

namespace LaneRacers.Tests
{
    /// <summary>
    /// BiarcSpline as BlockTrack.GetLanePosition and GetProjectedDistance call it: a vehicle's distance on
    /// a lane becomes the lane spline's point there, in world space; lanes lie 2 units to each side of the
    /// center spline. BlockTrackCaster casts along those lanes.
    /// </summary>
    public class SplineTests
    {
        /// <summary>
        /// Multiplied by a radius, this gives the length of a quarter circle.
        /// </summary>
        private static readonly float Quarter = Mathf.PI / 2f;

        public SplineTests()
        {
            Engine.Reset();
        }

        /// <summary>
        /// A spline object of the block, with its points in the block's local space.
        /// </summary>
        private static BiarcSpline Spline(Transform block, params Vector3[] positions)
        {
            GameObject lane = new GameObject("Track");
            // With worldPositionStays false the spline object sits at the block's origin, so the
            // given points are in the block's local space.
            lane.transform.SetParent(block, false);
            BiarcSpline spline = lane.AddComponent<BiarcSpline>();
            // Four points per segment with shared ends: 4 points add 1 segment, 7 points add 2.
            for (int i = 0; i < (positions.Length - 1) / 3; i++)
            {
                spline.AddSegment();
            }

            for (int i = 0; i < positions.Length; i++)
            {
                spline.SetSplinePointSimple(i, new SplinePoint { position = positions[i], rotation = Quaternion.identity, scale = Vector3.one });
            }

            return spline;
        }

        private static Vector3 WorldPosition(BiarcSpline spline, float distance)
        {
            // GetDPoint works in the spline's local space; TransformPoint applies the block's
            // position and rotation.
            return spline.transform.TransformPoint(spline.GetDPoint(distance).position);
        }

        private static Vector3 WorldForward(BiarcSpline spline, float distance)
        {
            // World rotation of the block times the point's local rotation gives the travel
            // direction in world space.
            return spline.transform.rotation * spline.GetDPoint(distance).rotation * Vector3.forward;
        }

        private static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", got " + actual);
        }

        [Fact]
        public void ADistanceOnALaneGivesItsPointOnAStraightAndOnATurn()
        {
            Transform straightBlock = new GameObject("Straight").transform;
            straightBlock.position = new Vector3(100f, 0f, 0f);
            // Turning 90 degrees about Y maps local +Z to world +X, so local (0, 0, 4) lands at
            // (104, 0, 0).
            straightBlock.rotation = Quaternion.Euler(0f, 90f, 0f);
            BiarcSpline straight = Spline(straightBlock, new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 2f), new Vector3(0f, 0f, 6f), new Vector3(0f, 0f, 10f));
            Assert.Equal(10f, straight.TotalLength, 3);
            Near(new Vector3(104f, 0f, 0f), WorldPosition(straight, 4f));
            Near(Vector3.right, WorldForward(straight, 4f));

            // A right turn of radius 10 round (10, 0, 0); the right lane is the inner circle of radius 8.
            Transform turnBlock = new GameObject("Turn").transform;
            // Control points at 4 and 6 units along each tangent bend the segment into a quarter
            // circle from +Z to +X.
            BiarcSpline center = Spline(turnBlock, new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 4f), new Vector3(6f, 0f, 10f), new Vector3(10f, 0f, 10f));
            BiarcSpline right = Spline(turnBlock, new Vector3(2f, 0f, 0f), new Vector3(2f, 0f, 3f), new Vector3(7f, 0f, 8f), new Vector3(10f, 0f, 8f));
            Assert.Equal(10f * Quarter, center.TotalLength, 3);
            float thirty = 10f * Mathf.PI / 6f;
            // At 30 degrees round the turn: x = 10 - 10 cos 30 (about 1.34), z = 10 sin 30 = 5;
            // the direction is (sin 30, 0, cos 30).
            Near(new Vector3(10f - 10f * Mathf.Cos(Mathf.PI / 6f), 0f, 5f), WorldPosition(center, thirty));
            Near(new Vector3(0.5f, 0f, Mathf.Cos(Mathf.PI / 6f)), WorldForward(center, thirty));

            float onRight = BiarcSplineUtility.ProjectDistanceOnto(center, right, thirty);
            // The same 30 degree angle on the radius-8 lane is 8 pi / 6, about 4.19.
            Assert.Equal(8f * Mathf.PI / 6f, onRight, 3);
            // Euler(0, 90, 0) turns the direction to its right; 2 units that way from the center
            // point gives (about 3.07, 0, 4), the radius-8 point at 30 degrees.
            Near(WorldPosition(center, thirty) + Quaternion.Euler(0f, 90f, 0f) * WorldForward(center, thirty) * 2f, WorldPosition(right, onRight));
        }

        [Fact]
        public void DistancesRunOnAcrossSegmentsAndStopAtTheEnds()
        {
            Transform block = new GameObject("Block").transform;
            BiarcSpline spline = Spline(block,
                new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 2f), new Vector3(0f, 0f, 8f), new Vector3(0f, 0f, 10f),
                new Vector3(0f, 0f, 14f), new Vector3(6f, 0f, 20f), new Vector3(10f, 0f, 20f));

            // Point index 3 ends the first, 10 unit straight segment.
            Assert.Equal(10f, spline.GetDistanceFromIndex(3), 3);
            Assert.Equal(10f + 10f * Quarter, spline.TotalLength, 3);
            // The turn here is centered on (10, 0, 10), so its 30 degree point is 10 units further
            // along Z than on the lone turn above.
            Near(new Vector3(10f - 10f * Mathf.Cos(Mathf.PI / 6f), 0f, 15f), WorldPosition(spline, 10f + 10f * Mathf.PI / 6f));
            // Distances below zero clamp to the start and past TotalLength clamp to the end, where
            // the direction is +X.
            Near(Vector3.zero, WorldPosition(spline, -3f));
            Near(new Vector3(10f, 0f, 20f), WorldPosition(spline, 100f));
            Near(Vector3.right, WorldForward(spline, 100f));
        }

        /// <summary>
        /// Cast backwards on the left lane, a right turn is measured on its inner spline, the one that backward travel
        /// samples: a cast of 40 reaches 27.4 into the straight block before it (40 less a quarter circle of radius 8).
        /// </summary>
        [Fact]
        public void ABackwardCastOnASideLaneOfATurnRunsOnIntoThePreviousBlockByTheMirroredLanesLength()
        {
            // Serves a Block asset carrying Block and BlockTrack for Resources.Load while the
            // folder lives.
            using (DataFolder.Temp("Block", "{ '$type': 'GameObject', 'name': 'Block', 'active': true, 'components': [" +
                " { '$type': 'Pelsara.LaneRacers.Blocks.Block' }, { '$type': 'Pelsara.LaneRacers.Blocks.BlockTrack' } ] }"))
            {
                // Left lane: radius 12 round (10, 0, 0); right lane: radius 8 round the same
                // center.
                Block turn = Block("Turn", Vector3.zero,
                    new[] { new Vector3(-2f, 0f, 0f), new Vector3(-2f, 0f, 5f), new Vector3(5f, 0f, 12f), new Vector3(10f, 0f, 12f) },
                    new[] { new Vector3(2f, 0f, 0f), new Vector3(2f, 0f, 3f), new Vector3(7f, 0f, 8f), new Vector3(10f, 0f, 8f) });
                // Its lanes run from z = -40 to 0 in world space, ending where the turn starts.
                Block straight = Block("Straight", new Vector3(0f, 0f, -40f),
                    new[] { new Vector3(-2f, 0f, 0f), new Vector3(-2f, 0f, 10f), new Vector3(-2f, 0f, 30f), new Vector3(-2f, 0f, 40f) },
                    new[] { new Vector3(2f, 0f, 0f), new Vector3(2f, 0f, 10f), new Vector3(2f, 0f, 30f), new Vector3(2f, 0f, 40f) });
                // Makes the straight the block that precedes the turn.
                turn.InConnection.Connection = straight.OutConnection;
                GameObject obstacle = new GameObject("Obstacle");
                obstacle.layer = Layers.OBSTACLE;
                // On the x = 2 side, 25 units back from where the turn starts.
                obstacle.transform.position = new Vector3(2f, 0f, -25f);
                obstacle.AddComponent<BoxCollider>();

                List<RaycastHit> hits = new BlockTrackCaster(10f, Vector3.zero, Layers.OBSTACLE_MASK).LineCast(turn.Track, TrackLane.Left, false, 0f, 40f);

                // A BoxCollider on an empty GameObject defaults to unit size, so its near face is
                // at z = -24.5: 8 pi / 2 (about 12.57) on the inner turn plus 24.5 on the
                // straight; Single also requires exactly one hit.
                Assert.Equal(8f * Quarter + 24.5f, Assert.Single(hits).distance, 2);
            }
        }

        /// <summary>
        /// A block (from the test folder's Block asset, as Block and BlockTrack require each other) with its left and
        /// right lane splines.
        /// </summary>
        private static Block Block(string name, Vector3 position, Vector3[] left, Vector3[] right)
        {
            // The instance comes from the asset served by DataFolder.Temp.
            GameObject block = Object.Instantiate(Resources.Load<GameObject>("Block"));
            block.name = name;
            block.transform.position = position;
            BlockTrack track = block.GetComponent<BlockTrack>();
            // The lane splines are private fields, so reflection assigns the splines parented to
            // this block.
            typeof(BlockTrack).GetField("leftSpline", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(track, Spline(block.transform, left));
            typeof(BlockTrack).GetField("rightSpline", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(track, Spline(block.transform, right));
            return track.Block;
        }
    }
}
