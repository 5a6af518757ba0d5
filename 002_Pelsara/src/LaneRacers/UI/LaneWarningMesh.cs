/*
 * Builds a strip mesh for one lane once, then reshapes it each frame to follow the track around
 * the player. The constructor fixes the UVs, triangle indices and placeholder vertices. Update
 * either hides the object when there is no threat, or moves it to a point MIDPOINT_FORWARD ahead
 * of the player and rewrites the vertices as offsets from that point by sampling the lane.
 */
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Gameplay;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class LaneWarningMesh
    {
        private const float MIDPOINT_FORWARD = 20f;
        private const float BACK_OFFSET = 30f;
        private const float LENGTH = 50f;
        private const int SEGMENT_COUNT = 50;
        /// <summary>
        /// Sizes the index buffer for SEGMENT_COUNT quads of two triangles; there are 51 vertex
        /// pairs (NUM_VERTS 102, HALF_VERTS 51).
        /// </summary>
        private const int NUM_TRIS = SEGMENT_COUNT * 6;
        private const int NUM_VERTS = 2 * (SEGMENT_COUNT + 1);
        private const int HALF_VERTS = NUM_VERTS / 2;

        private GameObject gameObject;
        private TrackLane trackLane;
        private Mesh pathCoverMesh;

        private Vector3[] vertices;
        private Vector2[] uvs;
        private int[] tris;

        public LaneWarningMesh(GameObject gameObject, TrackLane trackLane)
        {
            this.gameObject = gameObject;
            this.trackLane = trackLane;
            this.pathCoverMesh = new Mesh();
            gameObject.GetComponent<MeshFilter>().mesh = this.pathCoverMesh;
            this.vertices = new Vector3[NUM_VERTS];
            this.uvs = new Vector2[NUM_VERTS];
            this.tris = new int[NUM_TRIS];

            for (int i = 0; i < HALF_VERTS; i++)
            {
                // V runs from 0 at the first pair to 50/51 at the last.
                float percentBack = i * 1.0f / HALF_VERTS;
                this.uvs[i * 2] = new Vector2(0, percentBack);
                this.uvs[i * 2 + 1] = new Vector2(1, percentBack);
            }
            
            // Fills 49 quads. Pair i (vertices v, v+1) joins pair i+1 (v+2, v+3) as two triangles
            // sharing the edge v+1 to v+2.
            for (int i = 0; i < SEGMENT_COUNT - 1; i++)
            {
                int t = i * 6; // starting tri index for this group of 6 tri indices
                int v = i * 2; // vertex index at the progress percentage for this tri's progress
                this.tris[t] = v;
                this.tris[t + 1] = v + 1;
                this.tris[t + 2] = v + 2;
                this.tris[t + 3] = v + 2;
                this.tris[t + 4] = v + 1;
                this.tris[t + 5] = v + 3;
            }
            for (int i = 0; i < HALF_VERTS; i++)
            {
                int vertIndex = i * 2;
                // Placeholder positions 2 units apart, overwritten the first time Update shows a
                // threat.
                this.vertices[vertIndex] = new Vector3(1, 0, i * 2);
                this.vertices[vertIndex + 1] = new Vector3(0, 0, i * 2);
            }

            this.pathCoverMesh.vertices = vertices;
            this.pathCoverMesh.uv = uvs;
            this.pathCoverMesh.triangles = tris;
        }

        public void Update(Vehicle playerVehicle, bool threatDetected, float heightMultiplier)
        {
            // A hidden object skips all track sampling.
            this.gameObject.SetActive(threatDetected);
            if (threatDetected == false)
            {
                return;
            }

            float step = 1f;
            BlockTrack currentTrack = playerVehicle.PositionController.CurrentTrack;
            bool forward = playerVehicle.PositionController.IsTravelingForward;
            float distance = playerVehicle.PositionController.CurrentDistance + MIDPOINT_FORWARD;
            
            TrackPosition mid = currentTrack.GetLanePosition(distance, forward, this.trackLane);
            this.gameObject.transform.position = mid.Position;

            for (int i = 0; i < HALF_VERTS; i++)
            {
                int vertIndex = i * 2;
                // With step 1 and i from 0 to 50, samples run from distance-30 to distance+20,
                // which is 10 behind to 40 ahead of the player. Positions are stored relative to
                // mid because the transform sits at mid.
                TrackPosition pos = currentTrack.GetLanePosition(distance - BACK_OFFSET + step * i, forward, this.trackLane);
                var forwardDirection = pos.Position - mid.Position;
                var rotatedForward = mid.Rotation * Vector3.forward;
                // Every row uses the mid point's forward direction, so the strip's width is twice
                // the length of this cross product.
                var right = Vector3.Cross(pos.Up, rotatedForward);
                var left = -right;
                this.vertices[vertIndex] = forwardDirection + pos.Up * heightMultiplier + right;
                this.vertices[vertIndex + 1] = forwardDirection + pos.Up * heightMultiplier + left;
            }

            this.pathCoverMesh.vertices = this.vertices;
            // Normals are rebuilt because the vertices move every frame while the triangles stay
            // fixed.
            this.pathCoverMesh.RecalculateNormals();
        }
    }
}
