/*
 * Plays a legacy Animation clip on any hit and snaps it back to its first frame when the object is
 * spawned from the pool.
 */
using UnityEngine;
using Pelsara.Pooling;

namespace Pelsara.LaneRacers.Gameplay
{
    [RequireComponent(typeof(Animation))]
    public class ObstacleHitAnimation : MonoBehaviour, IObstacleHitReceiver, IOnSpawn
    {
        private Animation hitAnimation;
        private void Awake()
        {
            this.hitAnimation = base.GetComponent<Animation>();
            this.hitAnimation.Stop();
        }
        public void Hit(ObstacleCollisionType hitType, TrackPositionController trackPositionController)
        {
            // Plays for every hit type, Destroyed included.
            this.hitAnimation.Play();
        }

        public void OnSpawn()
        {
            // Rewind, play, sample and stop apply the clip's first frame at once without leaving
            // it running, so a reused obstacle shows no leftover hit pose.
            this.hitAnimation.Rewind();
            this.hitAnimation.Play();
            this.hitAnimation.Sample();
            this.hitAnimation.Stop();
        }
    }
}
