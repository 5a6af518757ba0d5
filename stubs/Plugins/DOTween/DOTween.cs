// Stand-in for the DOTween plug-in (DG.Tweening): DOTween, DOVirtual, Ease, UpdateType and PathType.
// Tweens are played by a hidden manager object on the engine's Update and FixedUpdate.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Creates generic tweens and sequences and kills tweens by target.
    /// </summary>
    public static class DOTween
    {
        private static TweenManager manager;

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                float startValue = getter();
                return progress => setter(startValue + (endValue - startValue) * progress);
            });
        }

        /// <summary>
        /// The value is rounded to the nearest whole number on every update.
        /// </summary>
        public static Tweener To(Func<int> getter, Action<int> setter, int endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                int startValue = getter();
                return progress => setter(Mathf.RoundToInt(startValue + (endValue - startValue) * progress));
            });
        }

        /// <summary>
        /// Calls the setter with values from startValue to endValue; nothing is read.
        /// </summary>
        public static Tweener To(Action<float> setter, float startValue, float endValue, float duration)
        {
            return new Tweener(null, duration, () => progress => setter(startValue + (endValue - startValue) * progress));
        }

        /// <summary>
        /// An empty sequence, playing from now; add to it in the same frame.
        /// </summary>
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>
        /// Kills the playing tweens made for this target (a shortcut's receiver), not tweens inside
        /// sequences. Returns how many were killed.
        /// </summary>
        public static int Kill(object target, bool complete = false)
        {
            if (manager == null)
            {
                return 0;
            }
            List<Tween> killed = manager.tweens.FindAll(tween => tween.active && tween.parent == null && Equals(tween.target, target));
            foreach (Tween tween in killed)
            {
                tween.Kill(complete);
            }
            return killed.Count;
        }

        internal static void Add(Tween tween)
        {
            if (manager == null)
            {
                GameObject managerObject = new GameObject("DOTween");
                UnityEngine.Object.DontDestroyOnLoad(managerObject);
                manager = managerObject.AddComponent<TweenManager>();
            }
            manager.tweens.Add(tween);
        }

        /// <summary>
        /// Plays the tweens outside sequences. Tweens made during a pass wait for the next one; a
        /// tween whose target was destroyed is killed without calling back.
        /// </summary>
        private class TweenManager : MonoBehaviour
        {
            internal readonly List<Tween> tweens = new List<Tween>();

            private void Update()
            {
                Tick(UpdateType.Normal);
            }

            private void FixedUpdate()
            {
                Tick(UpdateType.Fixed);
            }

            private void Tick(UpdateType updateType)
            {
                int count = tweens.Count;
                for (int i = 0; i < count; i++)
                {
                    Tween tween = tweens[i];
                    UnityEngine.Object target = tween.target as UnityEngine.Object;
                    if (!ReferenceEquals(target, null) && target == null)
                    {
                        tween.Kill();
                    }
                    else if (tween.updateType == updateType && tween.parent == null && tween.IsPlaying())
                    {
                        tween.Tick(updateType == UpdateType.Fixed ? Time.fixedDeltaTime
                            : tween.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
                    }
                }
                tweens.RemoveAll(tween => !tween.active || tween.parent != null);
            }
        }
    }

    /// <summary>
    /// Tweens of a plain value passed to a callback.
    /// </summary>
    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, Action<float> onVirtualUpdate)
        {
            return DOTween.To(onVirtualUpdate, from, to, duration);
        }
    }

    /// <summary>
    /// Easing curves. After Linear they come in threes (In, Out, InOut) per curve, and the
    /// tweener relies on that order. Tweens default to OutQuad.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    /// <summary>
    /// The engine update a tween moves on.
    /// </summary>
    public enum UpdateType
    {
        Normal,
        Fixed
    }

    /// <summary>
    /// How DOPath joins its waypoints: straight lines or a smooth Catmull-Rom curve.
    /// </summary>
    public enum PathType
    {
        Linear,
        CatmullRom
    }
}
