/*
 * Plays Animator triggers on an obstacle when it is hit and resets it when the pool despawns it. A
 * destroyed hit picks its own trigger; every other hit type shares one.
 */
using UnityEngine;
using Pelsara.Pooling;

namespace Pelsara.LaneRacers.Gameplay
{
    [RequireComponent(typeof(Animator))]
    public class ObstacleAnimator : MonoBehaviour, IObstacleHitReceiver, IOnDespawn
    {
        private const string HIT_TRIGGER = "Hit";
        private const string DESTROY_TRIGGER = "HitBull";
        private const string INIT_TRIGGER = "Reset";

        private Animator animator;

        private void Awake()
        {
            this.animator = base.GetComponent<Animator>();
        }

        public void Hit(ObstacleCollisionType hitType, TrackPositionController trackPositionController)
        {
            if (hitType == ObstacleCollisionType.Destroyed)
            {
                this.animator.SetTrigger(DESTROY_TRIGGER);
            }
            else
            {
                this.animator.SetTrigger(HIT_TRIGGER);
            }
        }

        public void OnDespawn()
        {
            // The reset trigger is only set while the animator is active and enabled.
            if (this.animator.isActiveAndEnabled)
            {
                this.animator.SetTrigger(INIT_TRIGGER);
            }
        }
    }
}
