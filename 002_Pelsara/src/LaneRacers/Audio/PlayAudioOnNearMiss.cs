/*
 * Plays a side-specific sound when the player's vehicle passes close to an obstacle. Each frame it
 * casts a short ray to the right and one to the left from a raised point. A sound plays only when
 * a ray hits a collider different from the last one it hit.
 */
using Pelsara.Framework.Audio.Library;
using Pelsara.LaneRacers.Gameplay;
using UnityEngine;

namespace Pelsara.LaneRacers.Audio
{
    [RequireComponent(typeof(Vehicle))]
    public class PlayAudioOnNearMiss : MonoBehaviour
    {
        /// <summary>
        /// Reach of each side ray in world units, used both for the raycasts and for the gizmos.
        /// </summary>
        private const float RAYCAST_LENGTH = 1.5f;

        [SerializeField]
        private AudioKeyReference rightAudio;

        [SerializeField]
        private AudioKeyReference leftAudio;

        [SerializeField]
        private LayerMask layerMask;

        /// <summary>
        /// Raises the ray origin half a unit above the transform position.
        /// </summary>
        private Vector3 offset = new Vector3(0, 0.5f, 0);

        Collider lastHitRight;
        Collider lastHitLeft;

        private void Start()
        {
            // Non-player vehicles disable the component, so Update never runs for them.
            enabled = GetComponent<Vehicle>().IsPlayer();
        }

        // Update is called once per frame
        void Update()
        {
            CheckSide(transform.right, ref lastHitRight, rightAudio);
            CheckSide(-transform.right, ref lastHitLeft, leftAudio);
        }

        /// <summary>
        /// collider is passed by ref so each side keeps its own last hit across frames. A miss
        /// leaves it unchanged, so the same obstacle leaving the ray and hitting it again stays
        /// silent.
        /// </summary>
        private void CheckSide(Vector3 direction, ref Collider collider, AudioKeyReference audioKey)
        {
            if (Physics.Raycast(transform.position + offset, direction, out RaycastHit hit, RAYCAST_LENGTH, layerMask))
            {
                if (collider == hit.collider)
                {
                    return;
                }

                audioKey.Play(this);
                collider = hit.collider;
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.DrawRay(transform.position + offset, transform.right * RAYCAST_LENGTH);
            Gizmos.DrawRay(transform.position + offset, -transform.right * RAYCAST_LENGTH);
        }
    }
}
