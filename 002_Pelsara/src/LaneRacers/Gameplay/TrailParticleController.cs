/*
 * Effect that sits on its follow target, turns to face the target's direction of travel, and
 * applies its offset along its own turned axes.
 */
using Pelsara.LaneRacers.Effects;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    public class TrailParticleController : EffectController
    {
        private Vector3 previousPosition;

        protected override void UpdatePosition()
        {
            if (followTarget == null)
            {
                return;
            }

            transform.position = followTarget.transform.position;

            Vector3 direction = followTarget.transform.position - previousPosition;
            // Movements within .09 by VectorExtensions.Approximately keep the previous facing, so
            // LookRotation is never given a near-zero vector.
            if (!VectorExtensions.Approximately(direction, Vector3.zero, .09f))
            {
                transform.rotation = Quaternion.LookRotation(direction);
            }

            transform.position += offset.x * transform.right;
            transform.position += offset.y * transform.up;
            transform.position += offset.z * transform.forward;

            previousPosition = followTarget.transform.position;
        }
    }
}
