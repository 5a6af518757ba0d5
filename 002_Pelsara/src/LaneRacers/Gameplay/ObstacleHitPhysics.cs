/*
 * Turns an obstacle into loose physics pieces when a vehicle hits it and puts them back on
 * despawn. Awake records each listed rigidbody's local position and rotation. Hit unfreezes the
 * bodies, flings them away from and ahead of the vehicle, and hides the shadow. While the obstacle
 * is hit, Update adds a constant extra force each frame. OnDespawn refreezes the bodies, restores
 * the recorded transforms and shows the shadow again.
 */
#pragma warning disable 0649

using Pelsara;
using Pelsara.Pooling;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    public class ObstacleHitPhysics : MonoBehaviour, IObstacleHitReceiver, IOnDespawn
    {
        public struct OriginalPositionRotation
        {
            public Vector3 Position;
            public Quaternion Rotation;
        }

        [SerializeField]
        private Rigidbody[] rigidBodies;

        [SerializeField]
        private GameObject shadow;

        [SerializeField]
        private Vector3 additionalForce;

        /// <summary>
        /// Keyed by rigidbody, so listing the same body twice makes Add throw in Awake.
        /// </summary>
        private Dictionary<Rigidbody, OriginalPositionRotation> originalPositions = new Dictionary<Rigidbody, OriginalPositionRotation>();

        private bool isHit;

        private void Awake()
        {
            for (int i = 0; i < rigidBodies.Length; i++)
            {
                Rigidbody rb = rigidBodies[i];

                OriginalPositionRotation originalPosition;
                originalPosition.Position = rb.transform.localPosition;
                originalPosition.Rotation = rb.transform.localRotation;
                originalPositions.Add(rb, originalPosition);
            }
        }

        public void Hit(ObstacleCollisionType hitType, TrackPositionController vehicle)
        {
            if (shadow != null)
            {
                shadow.SetActive(false);
            }

            for (int i = 0; i < rigidBodies.Length; i++)
            {
                Rigidbody rb = rigidBodies[i];

                // Clears the freeze that OnDespawn applies, so the body can move.
                rb.constraints = RigidbodyConstraints.None;

                // VelocityChange ignores mass, so scaling by mass makes heavier pieces fly faster.
                // For mass 2 and a delta of (1,0,0), the change is 20 outward, 30 to 40 upward,
                // plus PositionDelta times 50 to 60.
                float force = rb.mass;

                Vector3 delta = rb.position - vehicle.transform.position;

                Vector3 forceVector = delta * (force * 10f);
                forceVector += Vector3.up * (force * Random.Range(15f, 20f));
                forceVector += vehicle.PositionDelta * (force * Random.Range(25f, 30f));
                rb.AddForce(forceVector, ForceMode.VelocityChange);

                // Spins the piece mainly about its x axis, tilted by the height offset, with an
                // impulse of mass × 150.
                rb.AddTorque(new Vector3(1f, delta.y, 0f).normalized * (force * 150), ForceMode.Impulse);
            }

            isHit = true;
        }

        void Update()
        {
            if (isHit)
            {
                for (int i = 0; i < rigidBodies.Length; i++)
                {
                    // Multiplying by mass in Force mode gives every piece the same extra
                    // acceleration, additionalForce, whatever its mass.
                    rigidBodies[i].AddForce(additionalForce * rigidBodies[i].mass, ForceMode.Force);
                }
            }
        }

        public void OnDespawn()
        {
            isHit = false;

            for (int i = 0; i < rigidBodies.Length; i++)
            {
                Rigidbody rb = rigidBodies[i];
                // Frozen before the transforms are restored, so the pieces stay where they are
                // put.
                rb.constraints = RigidbodyConstraints.FreezeAll;
            }

            foreach (KeyValuePair<Rigidbody, OriginalPositionRotation> kv in originalPositions)
            {
                kv.Key.transform.localPosition = kv.Value.Position;
                kv.Key.transform.localRotation = kv.Value.Rotation;
            }

            if (shadow != null)
            {
                shadow.SetActive(true);
            }
        }
    }
}
