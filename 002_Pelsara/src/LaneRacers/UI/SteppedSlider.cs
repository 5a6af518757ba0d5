/*
 * Drives a two-layer fill bar, in edit mode as well as at runtime. A large enough rise is shown as
 * a preview jump, followed by a delayed catch-up of the foreground. Setting Value clamps it and
 * calls UpdateFillPosition. A rise of at least changeEffectThreshold shakes the bar's rotation
 * and, if no effect coroutine is running, starts ValueIncreaseEffect. Smaller changes set both
 * fills directly, but only when no coroutine is running. A running coroutine reads Value every
 * frame, so it follows later changes.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI
{
    [ExecuteInEditMode]
    public class SteppedSlider : MonoBehaviour
    {
        [SerializeField]
        private RectTransform fillPreview;
        [SerializeField]
        private RectTransform fillForeground;
        [SerializeField]
        private GameObject fillEffectObject;

        /// <summary>
        /// Looked up in Awake from the preview fill.
        /// </summary>
        private MaskableGraphic fillPreviewGraphic;

        [SerializeField]
        private float initialPosition, finalPosition;

        [Header("Step Effect")]
        [SerializeField]
        private float changeEffectThreshold;
        [SerializeField]
        private float previewDuration;
        [SerializeField]
        private float lerpDuration;
        [SerializeField]
        private float shakeStrength = 10;
        [SerializeField]
        private float shakeDuration = 1;

        private Coroutine routine;

        /// <summary>
        /// Rotation captured in Awake; each shake restarts from it so repeated shakes do not
        /// accumulate an offset.
        /// </summary>
        private Quaternion startRotation;
        private Tween shakeTween;

        [SerializeField, Range(0.0f, 1.0f)]
        private float value;
        /// <summary>
        /// Controlled by EnableFillEffect and DisableFillEffect; it only decides whether the effect
        /// object is switched on during a rise.
        /// </summary>
        private bool canShowFillEffect = true;

        public float Value
        {
            get
            {
                return this.value;
            }

            set
            {
                var oldValue = this.value;
                this.value = Mathf.Clamp(value, 0.0f, 1.0f);

                this.UpdateFillPosition(oldValue, this.value);
            }
        }

        private void Awake()
        {
            this.startRotation = this.transform.rotation;

            this.fillPreviewGraphic = fillPreview.GetComponent<MaskableGraphic>();
            this.fillEffectObject.SetActive(false);
        }

        private void UpdateFillPosition(float oldValue, float newValue)
        {
            var diff = newValue - oldValue;

            // Only a rise can reach the threshold when it is positive, since a drop gives a
            // negative diff.
            bool playAnimation = diff >= this.changeEffectThreshold;

            if (playAnimation)
            {
                this.DoShake();
            }

            if (null == this.routine && playAnimation != false)
            {
                this.routine = this.StartCoroutine(this.ValueIncreaseEffect(oldValue));
            }
            else if (null == this.routine)
            {
                // While an effect coroutine runs, this branch is skipped; the coroutine itself
                // keeps the fills in step with Value.
                this.InstantSetPosition(newValue);
            }
        }

        private void DoShake()
        {
            if (null != this.shakeTween)
            {
                // Kills any running shake first, so only one shake tween drives the rotation.
                this.shakeTween.Kill();
            }

            this.transform.rotation = this.startRotation;
            this.shakeTween = this.transform.DOShakeRotation(shakeDuration, shakeStrength);
        }

        private IEnumerator ValueIncreaseEffect(float startValue)
        {
            var difference = this.Value - startValue;

            this.SetPosition(this.fillPreview, this.Value);
            this.SetPosition(this.fillForeground, startValue);

            if (this.canShowFillEffect)
            {
                this.fillEffectObject.SetActive(true);
            }

            // The first previewDuration seconds hold the foreground at the old value; the
            // remaining lerpDuration seconds close the gap. From 0.2 to 0.6 with preview 1 and
            // lerp 0.5, the foreground stays at 0.2 for one second. It then reaches 0.6 after
            // another half second.
            var time = this.lerpDuration + this.previewDuration;

            while (time >= 0)
            {
                float animatedDifference = difference;

                if (time < this.lerpDuration)
                {
                    animatedDifference *= time / lerpDuration;
                }

                this.SetPosition(this.fillPreview, this.Value);
                // Computed from the current Value, so the foreground lags by the remaining
                // animated difference even if Value changed since the start.
                this.SetPosition(this.fillForeground, this.Value - animatedDifference);

                time -= Time.deltaTime;

                yield return null;
            }

            fillEffectObject.SetActive(false);
            // Clearing the handle allows the next threshold rise to start a new effect.
            this.routine = null;
        }

        private void InstantSetPosition(float value)
        {
            this.SetPosition(this.fillPreview, value);
            this.SetPosition(this.fillForeground, value);
        }

        private void SetPosition(RectTransform fillTransform, float value)
        {
            // Same linear mapping as PositionSlider: x = initialPosition + (finalPosition -
            // initialPosition) × value, with y left unchanged.
            float amount = this.finalPosition - this.initialPosition;
            amount = this.initialPosition + amount * value;
            fillTransform.anchoredPosition = new Vector2(amount, fillTransform.anchoredPosition.y);
        }

        private void OnDisable()
        {
            // Stopping the coroutine here skips its own cleanup, so the effect object is switched
            // off and the handle cleared in this method instead.
            if (null != this.routine)
            {
                this.StopCoroutine(this.routine);
                this.fillEffectObject.SetActive(false);
            }

            this.routine = null;

            // Sets the backing field directly, without moving either fill.
            this.value = 1;
        }

        public void EnableFillEffect()
        {
            this.canShowFillEffect = true;
        }

        public void DisableFillEffect()
        {
            this.canShowFillEffect = false;
        }
    }
}
