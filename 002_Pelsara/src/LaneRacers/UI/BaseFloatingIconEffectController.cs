/*
 * Shared base for the reward effects: a subclass calls AddObjects with an amount, a source object
 * and a completion callback, which starts a routine owned by this component. The routine spawns
 * pooled icon copies at the source, scales each in after a staggered delay, flies it to the
 * collector transform, waits for the last flight, runs the callback and returns the icons to the
 * pool. The player data service reference is static, so all subclasses share it.
 */
using System;
using System.Collections;
using DG.Tweening;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Routines;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public abstract class BaseFloatingIconEffectController : MonoBehaviour
    {
        [SerializeField] private GameObject floatingObjectPrefab;
        [SerializeField] private Transform finalPositionTransform;
        [SerializeField] private ParticleSystem targetParticleSystem;
        [SerializeField] private AudioKeyReference perParticleAudio;
        /// <summary>
        /// Icons per unit of amount; the product is rounded and then capped by maximumItems.
        /// </summary>
        [SerializeField] private float perObjectsRatio = 1f;
        [SerializeField] private int maximumItems = 20;
        private float randomInitialPosition = 5f;
        private float randomFinalPosition = 1f;
        [SerializeField] private Ease tween = Ease.InOutBack;

        protected static ServiceReference<BasePlayerDataService> playerDataService;

        /// <summary>
        /// Adds maximumItems copies to the pool up front, matching the largest burst the routine
        /// can spawn, and leaves the prefab inactive so spawned copies stay hidden until they are
        /// placed and zero-scaled.
        /// </summary>
        protected virtual void Awake()
        {
            SimplePool.AddObjectsToPool(floatingObjectPrefab, maximumItems);
            floatingObjectPrefab.SetActive(false);
        }
        
        public void AddObjects(int amount, GameObject fromGameObject, Action onCompletionCallback)
        {
            Routine.Start(OnObjectsAdded(amount, fromGameObject, onCompletionCallback), this);
        }

        private IEnumerator OnObjectsAdded(int ammount, GameObject targetGameObject, Action onCompletionCallback)
        {
            // Example: amount 10 with ratio 0.5 gives 5 icons; amount 35 with ratio 1 is capped at
            // 20. Zero or negative amounts give no icons, yet the callback below still runs.
            var particlesAmount = Mathf.Clamp(Mathf.RoundToInt(ammount * perObjectsRatio), 0, maximumItems);
            var instances = new GameObject[particlesAmount];

            Sequence currentSequence = null;

            for (var p = 0; p < instances.Length; p++)
            {
                var instance = SimplePool.Spawn(floatingObjectPrefab, transform);
                instances[p] = instance;

                instance.transform.localScale = Vector3.zero;
                instance.transform.position = targetGameObject.transform.position;

                var startUIPos = instance.transform.position;
                var endUIPos = finalPositionTransform.position;
                var randomScale = UnityEngine.Random.Range(1.2f, 1.5f);
                var endScale = new Vector3(randomScale, randomScale, 1);

                instance.gameObject.SetActive(true);
                currentSequence = DOTween.Sequence();
                // scale the objects
                currentSequence.AppendInterval(p * 0.04f);
                currentSequence.Append(instance.transform.DOScale(endScale, 0.0333333354f).SetEase(Ease.OutBounce));

                // move the objects to the collector
                currentSequence.Append(instance.transform.DOMove(endUIPos, 0.5f).SetEase(tween).SetSpeedBased());
                if (targetParticleSystem != null)
                {
                    targetParticleSystem.Play();
                }
                if (perParticleAudio != null)
                {
                    currentSequence.AppendCallback(() => { perParticleAudio.Play(this);});
                }
                
            }

            // Every icon has the same path, scale time and speed, so the last sequence, which has
            // the longest delay, finishes last and is the only one awaited.
            if (currentSequence != null)
            {
                yield return currentSequence.WaitForCompletionEnumerator();
            }

            if (targetParticleSystem != null)
            {
                targetParticleSystem.Stop();
            }


            onCompletionCallback.Dispatch();

            for (var i = 0; i < instances.Length; i++)
            {
                SimplePool.Despawn(instances[i]);
            }


        }
    }
}
