/*
 * Defines a track piece, its connection points and its footprint. Block owns an in and an out
 * BlockConnection, a list of grid cells in local space, and its visuals and challenges. Activation
 * and disabling switch both on and off, optionally after a delay. BlockConnection links two
 * blocks' edges in both directions and converts its edge between local and world space.
 * BlockEdge.FindEdges derives the open outer edges of a set of square cells.
 */
using System;
using System.Collections.Generic;
using Pelsara.Framework.Routines;
using Pelsara.LaneRacers.Blocks;
using Pelsara.Pooling;
using Pelsara.Splines;
using UnityEngine;

namespace Pelsara.LaneRacers.Blocks
{
    [SelectionBase]
    [RequireComponent(typeof(BlockTrack))]
    public class Block : MonoBehaviour
    {
        [SerializeField]
        private BlockType type;
        [SerializeField]
        private CullingType cullingType;

        [SerializeField]
        private BlockTrack track;
        [SerializeField]
        private BlockChallenges challenges;

        /// <summary>
        /// Starts true, so ActivateBlock does nothing until the block has been disabled once.
        /// </summary>
        private bool isBlockActive = true;

        private Routine disableRoutine;

        [SerializeField]
        private GameObject uniqueVisuals;

        private GameObject instantiatedVisuals;

        [SerializeField]
        private BlockConnection inConnection = new BlockConnection();
        [SerializeField]
        private BlockConnection outConnection = new BlockConnection();

        /// <summary>
        /// Cell centres in local space. The default single entry is the block's own origin.
        /// </summary>
        [SerializeField]
        List<Vector3> blockGrid = new List<Vector3>() { Vector3.zero };

        private bool isForwardConnected = true;

        /// <summary>
        /// Parent is reassigned on every access, so a connection read through these properties
        /// always points back at this block.
        /// </summary>
        public BlockConnection InConnection { get { inConnection.Parent = this; return inConnection; } }
        public BlockConnection OutConnection { get { outConnection.Parent = this; return outConnection; } }

        public bool IsForwardConnected
        {
            get => isForwardConnected;
            set => isForwardConnected = value;
        }
        public bool IsBlockActive => isBlockActive;
        /// <summary>
        /// Missing references are fetched from the same GameObject on first access and cached.
        /// </summary>
        public BlockTrack Track => track ?? (track = GetComponent<BlockTrack>());
        public BlockChallenges Challenges => challenges ?? (challenges = GetComponent<BlockChallenges>());
        public BlockType Type => type;
        public CullingType CullingType => cullingType;
        public GameObject VisualsBlockPrefab { get; set; }

        private void OnDestroy()
        {
            // Going through the Connection setter also clears the partner's back-link, so
            // neighbours are not left pointing at a destroyed block.
            inConnection.Connection = null;
            outConnection.Connection = null;
        }

        /// <summary>
        /// A block with no challenges can always be flipped; otherwise one flippable challenge is
        /// enough.
        /// </summary>
        public bool CanBeFlipped()
        {
            if (Challenges == null || Challenges.Challenges.Count == 0)
            {
                return true;
            }

            for (int i = 0; i < Challenges.Challenges.Count; i++)
            {
                if (Challenges.Challenges[i].CanBeFlipped)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Forward travel leaves through the out connection and backward travel through the in
        /// connection.
        /// </summary>
        public BlockConnection GetConnection(bool forward) => forward ? OutConnection : InConnection;

        public Vector3[] GetGridWorldSpace()
        {
            var positions = new Vector3[blockGrid.Count];
            for (int i = 0; i < positions.Length; i++)
            {
                ref var pos = ref positions[i];
                // Each local cell centre becomes a world position through this block's transform,
                // so the result follows the block's position, rotation and scale.
                pos = transform.TransformPoint(blockGrid[i]);
            }
            return positions;
        }

        public Vector3[] GetGridLocalSpace()
        {
            return blockGrid.ToArray();
        }

        public bool RemoveGridPointWorldSpace(Vector3 center)
        {
            var relativePos = transform.InverseTransformPoint(center);
            // Snapping makes a world position inside a cell match the stored value exactly, which
            // the exact-equality Remove and Contains depend on.
            relativePos = BlockUtility.SnapVector(relativePos);
            return blockGrid.Remove(relativePos);
        }

        public void AddGridPointWorldSpace(Vector3 center)
        {
            var relativePos = transform.InverseTransformPoint(center);
            relativePos = BlockUtility.SnapVector(relativePos);
            // Adding a snapped cell that is already listed does nothing, so the list holds no
            // duplicates.
            if (!blockGrid.Contains(relativePos))
            {
                blockGrid.Add(relativePos);
            }
        }

        public void ActivateBlock()
        {
            if (isBlockActive)
            {
                return;
            }

            // A pending delayed disable is cancelled before anything is switched back on.
            StopDisableRoutine();

            //If visuals game object were assigned, re-enable those
            if (uniqueVisuals != null)
            {
                uniqueVisuals.SetActive(true);
            }

            //If a visuals block prefab is assigned, spawn it from the pool
            if (VisualsBlockPrefab != null)
            {
                instantiatedVisuals = SimplePool.Spawn(VisualsBlockPrefab, transform.position, transform.rotation);
            }

            if (challenges != null)
            {
                challenges.SpawnSelectedChallenges();
            }
            isBlockActive = true;
        }

        public void DisableBlock(float disableDelay)
        {
            if (!isBlockActive)
            {
                return;
            }

            // A delay above 0 replaces any pending disable, so only the most recent delay counts;
            // 0 or less disables at once.
            if (disableDelay > 0)
            {
                StopDisableRoutine();
                // The callback is the parameterless overload, which checks isBlockActive again
                // when the delay ends.
                disableRoutine = Routine.WaitForSeconds(disableDelay, DisableBlock);
            }
            else
            {
                DisableBlock();
            }
        }

        public void DisableBlock()
        {
            if (!isBlockActive)
            {
                return;
            }

            StopDisableRoutine();

            DisableVisuals();

            if (challenges != null)
            {
                challenges.DespawnSelectedChallenges();
            }
            isBlockActive = false;
        }

        /// <summary>
        /// Fixed child visuals take priority over pooled visuals. A prefab set without a spawned
        /// instance ends quietly, and the warning shows only when neither source exists.
        /// </summary>
        private void DisableVisuals()
        {
            if (uniqueVisuals != null)
            {
                uniqueVisuals.SetActive(false);
                return;
            }

            if (instantiatedVisuals != null)
            {
                SimplePool.Despawn(instantiatedVisuals);
                return;
            }

            if (VisualsBlockPrefab != null)
            {
                return;
            }

            Debug.LogWarning($"No visuals for this block where defined!\nEither reference the visuals in the prefab\nor hook up a visuals block in the theme configuration!", gameObject);
        }

        private void StopDisableRoutine()
        {
            if (disableRoutine == null)
            {
                return;
            }

            disableRoutine.Stop();
            disableRoutine = null;
        }
    }


    [Serializable]
    public class BlockConnection
    {
        [SerializeField]
        private Block parent;
        [SerializeField]
        private BlockEdge edge;

        /// <summary>
        /// Excluded from serialization, so links are rebuilt at runtime and are not saved with the
        /// block.
        /// </summary>
        [NonSerialized]
        BlockConnection connection;

        public Block Parent { get => parent; set => parent = value; }
        public BlockConnection Connection
        {
            get => connection;
            // Assigning first clears the old partner's back-link, then points the new partner back
            // here, keeping both ends in agreement. Assigning null unlinks both sides.
            set
            {
                if (connection != null)
                {
                    connection.connection = null;
                }
                connection = value;
                if (connection != null)
                {
                    connection.connection = this;
                }
            }
        }
        public BlockEdge Edge { get => edge; set => edge = value; }

        public Quaternion Rotation => edge.rotation;
        public Vector3 WorldPosition
        {
            // The edge is stored in the parent's local space, so world values are converted
            // through the parent transform on every get and set.
            get => parent.transform.TransformPoint(edge.position);
            set => edge.position = parent.transform.InverseTransformPoint(value);
        }

        public Quaternion WorldRotation
        {
            get => parent.transform.rotation * edge.rotation;
            set => edge.rotation = Quaternion.Inverse(parent.transform.rotation) * value;
        }

        public BlockEdge WorldEdge
        {
            get => new BlockEdge() { position = WorldPosition, rotation = WorldRotation };
            set => edge = new BlockEdge()
            {
                position = parent.transform.InverseTransformPoint(value.position),
                rotation = Quaternion.Inverse(parent.transform.rotation) * value.rotation
            };
        }
    }


    [Serializable]
    public struct BlockEdge
    {
        public Vector3 position;
        public Quaternion rotation;

        public Vector3 Forward => rotation * Vector3.forward;
        public Vector3 Right => rotation * Vector3.right;
        public Vector3 Up => rotation * Vector3.up;
        /// <summary>
        /// Builds four midpoints per cell, one on each side of a square of the given size: +z, +x,
        /// -z, -x. A midpoint found more than once is shared by two cells and is dropped. Each kept
        /// edge faces outward, from its cell centre toward the midpoint. Example: size 2 with
        /// centres (0,0,0) and (2,0,0) both give (1,0,0), which is dropped, so 6 of the 8 edges
        /// remain.
        /// </summary>
        public static List<BlockEdge> FindEdges(float size, params Vector3[] centers)
        {
            var halfSize = size / 2;
            int pointsPerEdge = 4;
            int count = 0;

            var positions = new Vector3[centers.Length * pointsPerEdge];
            for (int index = 0; index < centers.Length; index++)
            {
                count = index * pointsPerEdge;
                positions[count] = new Vector3(centers[index].x, centers[index].y, centers[index].z + halfSize);
                positions[count + 1] = new Vector3(centers[index].x + halfSize, centers[index].y, centers[index].z);
                positions[count + 2] = new Vector3(centers[index].x, centers[index].y, centers[index].z - halfSize);
                positions[count + 3] = new Vector3(centers[index].x - halfSize, centers[index].y, centers[index].z);
            }

            var edges = new List<BlockEdge>();
            for (int index = 0; index < positions.Length; index += 1)
            {
                // Every point is compared with every other point, so the cost grows with the
                // square of the cell count.
                var matchingPositions = System.Linq.Enumerable.Count(positions, (pos) => pos.Approximately(positions[index], 0.001f));
                if (matchingPositions != 1)
                    continue;
                // Dividing the point index by four gives the index of the cell that owns the
                // point.
                var lookDir = positions[index] - centers[index / pointsPerEdge];
                edges.Add(new BlockEdge() { position = positions[index], rotation = Quaternion.LookRotation(lookDir) });
            }
            return edges;
        }
    }

    public struct TrackPosition
    {
        public Vector3 Position;
        public Quaternion Rotation;
        public Vector3 Up => Rotation * Vector3.up;

        public void DebugDraw()
        {
            Debug.DrawLine(Position, Position + Rotation * Vector3.up);
        }
    }

}
