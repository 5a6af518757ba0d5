/*
 * Effect whose lifetime also covers the attached Animation's default clip. The animation is
 * stopped in Initialize, so it starts only when Play is called, and stopped again on Despawn
 * before the object returns to the pool. CalculateLifeTime keeps the longer of the particle
 * lifetime and the clip length: particles lasting 1.5s and a 2s clip give 2s.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Effects
{
    [RequireComponent(typeof(Animation))]
    public class AnimationEffectController : EffectController
    {
        private Animation effectAnimation;

        protected override void FindComponents()
        {
            base.FindComponents();

            effectAnimation = GetComponent<Animation>();
        }

        protected override void Initialize()
        {
            base.Initialize();

            effectAnimation.Stop();
        }

        public override void Play(GameObject followTarget = null)
        {
            base.Play(followTarget);

            effectAnimation.Play();
        }

        protected override void CalculateLifeTime()
        {
            base.CalculateLifeTime();

            float animationLength = effectAnimation.clip.length;

            if (animationLength > lifeTime)
            {
                lifeTime = animationLength;
            }
        }

        protected override void Despawn()
        {
            effectAnimation.Stop();
            
            base.Despawn();
        }
    }
}
