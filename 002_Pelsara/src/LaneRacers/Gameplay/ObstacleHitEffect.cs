/*
 * Spawns a pooled effect for any hit except a destroying one. The effect follows the vehicle or is
 * placed at this object's position and facing, depending on spawnAtVehicle.
 */
using UnityEngine;
using Pelsara.Pooling;
using Pelsara.LaneRacers.Effects;

namespace Pelsara.LaneRacers.Gameplay
{
    public class ObstacleHitEffect : MonoBehaviour, IObstacleHitReceiver
    {
        [SerializeField]
        private EffectPoolType effectType;

        private EffectController effectController;
        [SerializeField]
        private bool spawnAtVehicle;

        public void Hit(ObstacleCollisionType hitType, TrackPositionController trackPositionController)
        {
            if (hitType == ObstacleCollisionType.Destroyed)
            {
                return;
            }

            // Each hit spawns a new pooled instance; the field only keeps the most recent one.
            this.effectController = SimplePool.SpawnType(effectType).GetComponent<EffectController>();
            if (this.spawnAtVehicle)
            {
                // Passes the vehicle's object to Play; with no vehicle, null is passed after Place
                // sets a fixed position and direction.
                this.effectController.Play(trackPositionController.gameObject);
            }
            else
            {
                this.effectController.Place(this.transform.position, this.transform.forward);
                this.effectController.Play(null);
            }
        }
    }
}
