// Stand-in for the DOTween plug-in (DG.Tweening): the chained settings of a tween. Each returns the
// tween itself with its own type, so a chain can be stored as a Tweener or Sequence.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Settings for a tween, made before it begins (in the frame it was created). On a tween
    /// inside a sequence only the ease, the delay and the callbacks count.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            tween.delay = delay;
            return tween;
        }

        /// <summary>
        /// The object that DOTween.Kill(target) kills the tween by.
        /// </summary>
        public static T SetTarget<T>(this T tween, object target) where T : Tween
        {
            tween.target = target;
            return tween;
        }

        /// <summary>
        /// -1 loops forever; each loop restarts from the start values.
        /// </summary>
        public static T SetLoops<T>(this T tween, int loops) where T : Tween
        {
            tween.loops = loops;
            return tween;
        }

        /// <summary>
        /// True moves the tween on real time, ignoring Time.timeScale.
        /// </summary>
        public static T SetUpdate<T>(this T tween, bool isIndependentUpdate) where T : Tween
        {
            tween.ignoreTimeScale = isIndependentUpdate;
            return tween;
        }

        /// <summary>
        /// UpdateType.Fixed moves the tween in FixedUpdate, by Time.fixedDeltaTime.
        /// </summary>
        public static T SetUpdate<T>(this T tween, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            tween.updateType = updateType;
            tween.ignoreTimeScale = isIndependentUpdate;
            return tween;
        }

        /// <summary>
        /// With false a completed tween stays alive, so it can be restarted.
        /// </summary>
        public static T SetAutoKill<T>(this T tween, bool autoKillOnCompletion) where T : Tween
        {
            tween.autoKill = autoKillOnCompletion;
            return tween;
        }

        /// <summary>
        /// The duration becomes a speed in units per second (for DOMove); the time is worked out
        /// when the tween begins. No effect inside a sequence.
        /// </summary>
        public static T SetSpeedBased<T>(this T tween) where T : Tween
        {
            tween.speedBased = true;
            return tween;
        }

        public static T OnComplete<T>(this T tween, Action action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        /// <summary>
        /// Called after every update of the tween's values.
        /// </summary>
        public static T OnUpdate<T>(this T tween, Action action) where T : Tween
        {
            tween.onUpdate = action;
            return tween;
        }
    }
}
