/*
 * Base for pooled particle effects. Awake first finds the child particle systems and renderers,
 * including inactive ones, and then computes the lifetime, which depends on them. Play can
 * prewarm, starts every system, schedules a despawn when autoDespawn is set, and snaps to its
 * follow target; LateUpdate then keeps following with a local offset. Stop despawns either at once
 * or after the lifetime, so emitted particles can finish. Despawn cancels the timer, clears the
 * target, restores visibility and returns the object to SimplePool.
 */
using System;
using System.Collections;
using UnityEngine;

using Pelsara.Pooling;
using Pelsara.Framework.Routines;

namespace Pelsara.LaneRacers.Effects
{
    public class EffectController : MonoBehaviour
    {
        [Header("Despawns itself after it's lifetime")]
        [SerializeField]
        private bool autoDespawn; // should this effect despawn itself after its lifetime is over
        [Header("Use this for particles who emit over distance")]
        [SerializeField]
        private bool prewarm;

        private ParticleSystem[] particles;
        private ParticleSystemRenderer[] particleRenderers;

        protected float   lifeTime;
        /// <summary>
        /// At most one despawn timer is live at a time; StartDespawnRoutine stops the previous one
        /// before starting a new one.
        /// </summary>
        private Routine   effectDespawnRoutine;
        /// <summary>
        /// Built once in Initialize. Because CalculateLifeTime is called virtually there, a
        /// subclass's longer lifetime is already included in this wait.
        /// </summary>
        private WaitForSeconds waitForSeconds;
        protected GameObject followTarget;

        public event Action OnLoopSoundTriggerEvent;

        /// <summary>
        /// Applied along the target's right, up and forward axes. Play resets it to zero, so
        /// SetOffset has to be called after Play.
        /// </summary>
        protected Vector3 offset;

        private void Awake()
        {
            FindComponents();
            Initialize();
        }

        protected virtual void FindComponents()
        {
            particles = GetComponentsInChildren<ParticleSystem>(true);
            particleRenderers = GetComponentsInChildren<ParticleSystemRenderer>(true);
        }

        protected virtual void Initialize()
        {
            CalculateLifeTime();
            waitForSeconds = new WaitForSeconds(lifeTime);
        }

        /// <summary>
        /// Lifetime is the largest of startLifetime.constantMax plus duration across all systems. A
        /// 2s duration with a 1.5s max start lifetime gives 3.5s. With no particle systems, the
        /// lifetime stays 0.
        /// </summary>
        protected virtual void CalculateLifeTime()
        {
            lifeTime = 0;

            for (int index = 0; index < particles.Length; index++)
            {
                ParticleSystem.MainModule main = particles[index].main;
                float startLifetime = main.startLifetime.constantMax + particles[index].main.duration;

                if (startLifetime > lifeTime)
                {
                    lifeTime = startLifetime;
                }
            }
        }

        public void SetEmissionMultiplier(float multiplier)
        {
            for (int index = 0; index < particles.Length; index++)
            {
                ParticleSystem.EmissionModule emission = particles[index].emission;
                emission.rateOverTimeMultiplier = multiplier;
            }
        }

        /// <summary>
        /// Each system is cleared and then simulated 0.1 seconds with its children, so it starts
        /// with particles already present rather than empty.
        /// </summary>
        private void Prewarm()
        {
            for (int index = 0; index < particles.Length; index++)
            {
                ParticleSystem particleSystem = particles[index];
                particleSystem.Clear();
                particleSystem.Simulate(0.1f, true);
            }
        }
        
        public void SetOffset(Vector3 offset)
        {
            this.offset = offset;
        }

        public void Place(Vector3 worldPosition)
        {
            Place(worldPosition, new Vector3(0, 0, 1));
        }

        public void Place(Vector3 worldPosition, Vector3 forward)
        {
            transform.position = worldPosition;
        }

        public virtual void Play(GameObject followTarget = null)
        {
            this.followTarget = followTarget;
            offset = Vector3.zero;

            if (prewarm)
            {
                Prewarm();
            }

            for (int index = 0; index < particles.Length; index++)
            {
                particles[index].Play();
            }

            if (autoDespawn)
            {
                StartDespawnRoutine();
            }

            // We force the position update here to ensure that the position is correct before
            // we make it visible, otherwise it will have a single frame where it is at the spawn 
            // position instead of the intended location.
            UpdatePosition();
        }

        /// <summary>
        /// An instant stop clears the target first and despawns now. Otherwise the effect keeps
        /// following while its particles die out, and the despawn timer restarts for a full
        /// lifetime.
        /// </summary>
        public void Stop(bool instant = false)
        {
            if (instant)
            {
                followTarget = null;
            }

            for (int index = 0; index < particles.Length; index++)
            {
                particles[index].Stop();
            }
            
            if (instant)
            {
                Despawn();
            }
            else
            {
                StartDespawnRoutine();
            }
        }
        
        private void StartDespawnRoutine()
        {
            if (effectDespawnRoutine != null)
            {
                effectDespawnRoutine.Stop();
            }

            effectDespawnRoutine = Routine.Start(EffectDespawnEnumerator());
        }

        private void LateUpdate()
        {
            UpdatePosition();
        }

        /// <summary>
        /// Position and facing are copied from the target first, so the offset is measured along
        /// the target's axes: an offset of (0, 1, -2) sits 1 unit above and 2 behind it.
        /// </summary>
        protected virtual void UpdatePosition()
        {
            if (followTarget != null)
            {
                transform.position = followTarget.transform.position;
                transform.forward = followTarget.transform.forward;

                transform.position += offset.x * transform.right;
                transform.position += offset.y * transform.up;
                transform.position += offset.z * transform.forward;
            }
        }

        private IEnumerator EffectDespawnEnumerator()
        {
            yield return waitForSeconds;
            Despawn();
        }

        public void SetVisible(bool visible)
        {
            for (int index = 0; index < particleRenderers.Length; index++)
            {
                particleRenderers[index].enabled = visible;
            }
        }

        /// <summary>
        /// Visibility is restored before pooling, so the next spawn shows even if SetVisible(false)
        /// was called earlier.
        /// </summary>
        protected virtual void Despawn()
        {
            if (effectDespawnRoutine != null)
            {
                effectDespawnRoutine.Stop();
            }
            effectDespawnRoutine = null;

            followTarget = null;

            SetVisible(true);
            SimplePool.Despawn(gameObject);
        }

        /// <summary>
        /// Raises the event only when there are subscribers.
        /// </summary>
        public void DispatchLoopSoundTriggerEvent()
        {
            if (OnLoopSoundTriggerEvent != null)
            {
                OnLoopSoundTriggerEvent();
            }
        }
    }
}
