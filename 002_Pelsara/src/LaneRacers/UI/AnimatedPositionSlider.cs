/*
 * Represents a 0..1 value by moving a fill transform's x position between initialPosition and
 * finalPosition. In play mode, changes to Value are tweened; in the editor they snap.
 * SetValueInstant skips the tween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI {
    public class AnimatedPositionSlider : PositionSlider {
        [SerializeField]
        Ease animationEase;

        [SerializeField]
        bool hideWhenEmpty;

        [SerializeField]
        Image fillImage;

        /// <summary>
        /// Falls back to the Image on fillTransform when none is assigned.
        /// </summary>
        Image FillImage {
            get {
                if(fillImage == null) {
                    fillImage = fillTransform.gameObject.GetComponent<Image>();
                }
                return fillImage;
            }
        }

        /// <summary>
        /// The target of the last tween and the start of the next one. If a tween is cut short, the
        /// next one starts from that target, not from where the fill stopped.
        /// </summary>
        float prevFraction = 0;

        Tweener updateFillTweener;

        public override float Value {
            get {
                return value;
            }
            set {
                float newValue = Mathf.Clamp(value, 0, 1);

                if(Application.isPlaying) {
                    AnimatedUpdateValue(newValue);
                } else {
                    UpdateFill(newValue);
                }
                this.value = newValue;
            }
        }

        void AnimatedUpdateValue(float targetValue) {
            // While disabled, nothing is drawn, but the setter still stores the value and
            // prevFraction stays unchanged.
            if(isActiveAndEnabled == false) {
                return;
            }

            if(Mathf.Approximately(prevFraction, targetValue)) {
                return;
            }

            KillTween();

            // A full 0-to-1 change takes 2 seconds; 0.2 to 0.7 takes 1 second.
            float duration = Mathf.Abs(prevFraction - targetValue) * 2;

            updateFillTweener = DOVirtual.Float(prevFraction, targetValue, duration, UpdateFill).SetEase(animationEase);
            prevFraction = targetValue;
        }

        void UpdateFill(float targetValue) {
            float diff = finalPosition - initialPosition;
            // Linear interpolation: with initial -100, final 100 and a value of 0.25, x becomes
            // -50.
            diff = initialPosition + (diff * targetValue);

            fillTransform.anchoredPosition = new Vector2(diff, fillTransform.anchoredPosition.y);

            if(FillImage != null && hideWhenEmpty) {
                FillImage.SetAlpha((targetValue <= 0) ? 0 : 1);
            }
        }

        /// <summary>
        /// Unlike the Value setter, this path does not clamp.
        /// </summary>
        public void SetValueInstant(float value) {
            KillTween();

            prevFraction = value;
            this.value = value;
            UpdateFill(value);
        }

        void KillTween() {
            if(updateFillTweener != null && updateFillTweener.IsPlaying()) {
                updateFillTweener.Kill();
            }
        }

        public void SetInitialPosition(float targetInitialPosition) {
            initialPosition = targetInitialPosition;
        }
    }
}
