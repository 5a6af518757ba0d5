// Stand-in for the DOTween plug-in (DG.Tweening): the DO... shortcut tweens on transforms and UI
// elements. The receiver is the tween's target, for DOTween.Kill and DOKill; start values are read
// when the tween begins, after its delay.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Shortcut tweens of a component's values.
    /// </summary>
    public static class ShortcutExtensions
    {
        #region Transform

        public static Tweener DOMove(this Transform transform, Vector3 endValue, float duration)
        {
            return To(transform, () => transform.position, value => transform.position = value, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform transform, Vector3 endValue, float duration)
        {
            return To(transform, () => transform.localPosition, value => transform.localPosition = value, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform transform, float endValue, float duration)
        {
            return To(transform, () => transform.localPosition.x, value =>
            {
                Vector3 position = transform.localPosition;
                position.x = value;
                transform.localPosition = position;
            }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform transform, float endValue, float duration)
        {
            return To(transform, () => transform.localPosition.y, value =>
            {
                Vector3 position = transform.localPosition;
                position.y = value;
                transform.localPosition = position;
            }, endValue, duration);
        }

        public static Tweener DOScale(this Transform transform, Vector3 endValue, float duration)
        {
            return To(transform, () => transform.localScale, value => transform.localScale = value, endValue, duration);
        }

        public static Tweener DOScale(this Transform transform, float endValue, float duration)
        {
            return transform.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform transform, float endValue, float duration)
        {
            return To(transform, () => transform.localScale.x, value =>
            {
                Vector3 scale = transform.localScale;
                scale.x = value;
                transform.localScale = scale;
            }, endValue, duration);
        }

        public static Tweener DOScaleY(this Transform transform, float endValue, float duration)
        {
            return To(transform, () => transform.localScale.y, value =>
            {
                Vector3 scale = transform.localScale;
                scale.y = value;
                transform.localScale = scale;
            }, endValue, duration);
        }

        /// <summary>
        /// Turns each euler angle the short way round to the end angles.
        /// </summary>
        public static Tweener DORotate(this Transform transform, Vector3 endValue, float duration)
        {
            return Rotate(transform, () => transform.rotation, value => transform.rotation = value, endValue, duration);
        }

        public static Tweener DOLocalRotate(this Transform transform, Vector3 endValue, float duration)
        {
            return Rotate(transform, () => transform.localRotation, value => transform.localRotation = value, endValue, duration);
        }

        /// <summary>
        /// Moves through the waypoints from the current position. Each stretch takes time in
        /// proportion to its straight length.
        /// </summary>
        public static Tweener DOPath(this Transform transform, Vector3[] path, float duration, PathType pathType = PathType.Linear)
        {
            // DOTween measures a CatmullRom path along the curve itself, with its resolution
            // argument (default 10). This stub times each stretch by its straight chord length
            // instead, so on bent stretches the speed along the curve is not constant. For Linear
            // paths the two agree.
            return new Tweener(transform, duration, () =>
            {
                Vector3[] points = new Vector3[path.Length + 1];
                points[0] = transform.position;
                path.CopyTo(points, 1);
                float[] lengths = new float[path.Length];
                float total = 0f;
                for (int i = 0; i < lengths.Length; i++)
                {
                    lengths[i] = Vector3.Distance(points[i], points[i + 1]);
                    total += lengths[i];
                }
                return progress => transform.position = PathPoint(points, lengths, Mathf.Clamp01(progress) * total, pathType);
            });
        }

        /// <summary>
        /// Shakes the local rotation about one random axis, ten times over the duration, fading
        /// from strength degrees to none.
        /// </summary>
        public static Tweener DOShakeRotation(this Transform transform, float duration, float strength)
        {
            return new Tweener(transform, duration, () =>
            {
                Quaternion startValue = transform.localRotation;
                // A single random axis is drawn once when the tween begins, and every swing turns
                // about it. DOTween instead changes the shake direction at each of its vibrato
                // steps (default vibrato 10, randomness 90). The stub keeps only the count of ten
                // swings, from the sine of progress times 20π, and the linear fade to nothing.
                Vector3 axis = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)).normalized;
                return progress => transform.localRotation = startValue
                    * Quaternion.Euler(axis * (strength * (1f - progress) * Mathf.Sin(progress * Mathf.PI * 20f)));
            });
        }

        /// <summary>
        /// Pushes the scale out by punch and back, in vibrato swings that shrink step by step;
        /// swings the other way are scaled by elasticity (0 = none).
        /// </summary>
        public static Tweener DOPunchScale(this Transform transform, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            return new Tweener(transform, duration, () =>
            {
                Vector3 startValue = transform.localScale;
                int halfSwings = Mathf.Max(1, vibrato * 2 - 1);
                return progress =>
                {
                    float swing = progress >= 1f ? 0f : Mathf.Sin(progress * Mathf.PI * halfSwings);
                    swing *= (swing < 0f ? elasticity : 1f) * (1f - Mathf.Floor(progress * halfSwings) / halfSwings);
                    transform.localScale = startValue + punch * swing;
                };
            });
        }

        #endregion
        #region RectTransform

        public static Tweener DOAnchorPos(this RectTransform transform, Vector2 endValue, float duration)
        {
            return To(transform, () => transform.anchoredPosition, value => transform.anchoredPosition = value, endValue, duration);
        }

        /// <summary>
        /// With snapping the position is rounded to whole units.
        /// </summary>
        public static Tweener DOAnchorPosX(this RectTransform transform, float endValue, float duration, bool snapping = false)
        {
            return To(transform, () => transform.anchoredPosition.x, value =>
            {
                Vector2 position = transform.anchoredPosition;
                position.x = snapping ? Mathf.Round(value) : value;
                transform.anchoredPosition = position;
            }, endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform transform, float endValue, float duration, bool snapping = false)
        {
            return To(transform, () => transform.anchoredPosition.y, value =>
            {
                Vector2 position = transform.anchoredPosition;
                position.y = snapping ? Mathf.Round(value) : value;
                transform.anchoredPosition = position;
            }, endValue, duration);
        }

        public static Tweener DOSizeDelta(this RectTransform transform, Vector2 endValue, float duration)
        {
            return To(transform, () => transform.sizeDelta, value => transform.sizeDelta = value, endValue, duration);
        }

        #endregion
        #region UI

        public static Tweener DOFade(this Graphic graphic, float endValue, float duration)
        {
            return To(graphic, () => graphic.color.a, value =>
            {
                Color color = graphic.color;
                color.a = value;
                graphic.color = color;
            }, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup canvasGroup, float endValue, float duration)
        {
            return To(canvasGroup, () => canvasGroup.alpha, value => canvasGroup.alpha = value, endValue, duration);
        }

        #endregion

        /// <summary>
        /// Kills the tweens made for this component (see DOTween.Kill).
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        #region Helpers

        private static Tweener To(Component target, Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float startValue = getter();
                return progress => setter(startValue + (endValue - startValue) * progress);
            });
        }

        private static Tweener To(Component target, Func<Vector2> getter, Action<Vector2> setter, Vector2 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector2 startValue = getter();
                return progress => setter(startValue + (endValue - startValue) * progress);
            });
        }

        /// <summary>
        /// The distance to the end value serves SetSpeedBased.
        /// </summary>
        private static Tweener To(Component target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 startValue = getter();
                return progress => setter(startValue + (endValue - startValue) * progress);
            }, () => Vector3.Distance(getter(), endValue));
        }

        private static Tweener Rotate(Transform target, Func<Quaternion> getter, Action<Quaternion> setter, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 startValue = getter().eulerAngles;
                Vector3 change = new Vector3(Mathf.DeltaAngle(startValue.x, endValue.x), Mathf.DeltaAngle(startValue.y, endValue.y), Mathf.DeltaAngle(startValue.z, endValue.z));
                return progress => setter(Quaternion.Euler(startValue + change * progress));
            });
        }

        /// <summary>
        /// The point at this distance along the path, measured by the stretches' straight lengths.
        /// </summary>
        private static Vector3 PathPoint(Vector3[] points, float[] lengths, float distance, PathType pathType)
        {
            int i = 0;
            while (i < lengths.Length - 1 && distance > lengths[i])
            {
                distance -= lengths[i];
                i++;
            }
            float t = lengths[i] > 0f ? Mathf.Clamp01(distance / lengths[i]) : 1f;
            Vector3 p1 = points[i];
            Vector3 p2 = points[i + 1];
            if (pathType == PathType.Linear)
            {
                return p1 + (p2 - p1) * t;
            }
            Vector3 p0 = i > 0 ? points[i - 1] : p1;
            Vector3 p3 = i + 2 < points.Length ? points[i + 2] : p2;
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (t * t) + (3f * p1 - p0 - 3f * p2 + p3) * (t * t * t));
        }

        #endregion
    }
}
