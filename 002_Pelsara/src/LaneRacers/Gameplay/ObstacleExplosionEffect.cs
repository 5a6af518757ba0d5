/*
 * Spawns a pooled explosion, sized to the obstacle, a short delay after the obstacle is destroyed.
 * Other hit types are ignored.
 */
using UnityEngine;
using Pelsara.Framework.Routines;
using Pelsara.Pooling;

namespace Pelsara.LaneRacers.Gameplay
{
    public class ObstacleExplosionEffect : MonoBehaviour, IObstacleHitReceiver
    {
        [SerializeField]
        private GameObject effectPrefab;
        [SerializeField]
        private Transform explocation;

        private const float DELAY = 0.33f;
        private float scale = 1f;

        private void Awake()
        {
            var collider = GetComponent<Collider>();
            // Half-diagonal of the world-space collider bounds; for example, extents of (1, 1, 1)
            // give a scale of about 1.73.
            scale = collider.bounds.extents.magnitude;
        }
        public void Hit(ObstacleCollisionType hitType, TrackPositionController trackPositionController)
        {
            if (hitType != ObstacleCollisionType.Destroyed)
            {
                return;
            }
            // Waits DELAY seconds, 0.33, before spawning at the explocation transform.
            Routine.WaitForSeconds(DELAY, this.SpawnExplosionEffects);
        }

        private void SpawnExplosionEffects()
        {
            var collisionEffect = SimplePool.Spawn(effectPrefab, explocation.position, Quaternion.identity);
            collisionEffect.transform.localScale = Vector3.one * scale;
        }
    }
}
