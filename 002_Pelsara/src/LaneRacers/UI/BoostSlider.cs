/*
 * Nitro boost charge bar for the player vehicle. Stat events store the charge fraction, and Update
 * pushes it each frame to the stepped slider and to the width of the fake slide. At full charge,
 * fill particles, a sound, the preview fill and a looping flickering glow switch on; below full
 * they switch off. Nitro ability events swap the fill sprite and play a scale pop when the ability
 * is Ready or Active. DisableEffects, which BoostSliderTutorialFX uses, suppresses the fill and
 * glow effects until EnableEffects.
 */
using DG.Tweening;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Routines;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Abilities;
using Pelsara.LaneRacers.Gameplay.Stats;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.LaneRacers.UI.Widgets;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI {
    public class BoostSlider : PlayerVehicleWidget, IOnWindowHide {

        [SerializeField] private float disableAlpha = 0.33f;
        [Framework.Core.ServiceLocator.Inject] private TutorialService tutorialService;

        [SerializeField] private Image glowImage;

        [SerializeField] private SteppedSlider slider;

        [SerializeField] private RectTransform fakeSlideRectTransform;

        [Header("Filled Effects")]
        [SerializeField] private ParticleSystem fillEffectObject;
        [SerializeField] private Image regularFill;
        [SerializeField] private Sprite disabledFillSprite;
        [SerializeField] private Sprite regularFillSprite;

        [SerializeField] private Image previewFill;

        [SerializeField] private AudioKeyReference filledAudio;
        private AudioPlayer filledAudioPlayer;

        [Framework.Core.ServiceLocator.Inject] private IWindowService windowService;

        private bool discharging = false;
        private float fractionValue = 0;

        private bool glowing = false;
        private Routine glowRoutine;

        private bool isNitroReady = false;

        private float defaultShapeScaleX;
        private float defaultFakeSliderWidth;

        /// <summary>
        /// Gate checked by ToggleGlow and ToggleFillEffects; it does not affect the slider value.
        /// </summary>
        private bool nitroBarEffectsAllowed = true;

        protected override void NewVehicleSet(Vehicle vehicle) {
            vehicle.Dispatcher.Listen<OnStatChangedEvent>(OnStatChangedEvent);
            vehicle.Dispatcher.Listen<AbilityStateChangeEvent>(OnAbilityStateChanged);
        }

        public override void OnWindowInitialized(Window window) {
            base.OnWindowInitialized(window);
            // The width captured here is the full-charge width; Update scales it by the charge
            // fraction.
            defaultFakeSliderWidth = fakeSlideRectTransform.sizeDelta.x;
        }

        protected override void WindowOnOnShownEvent(IWindow window) {
            glowImage.SetAlpha(0);
        }

        protected override void WindowOnOnHiddenEvent(IWindow window) {
            // fractionValue is kept, so the next Update restores the slider.
            slider.Value = 0f;
            glowImage.SetAlpha(0);
        }

        /// <summary>
        /// Returns early when effects are gated, the object is inactive or the state is unchanged.
        /// In those cases glowing keeps its old value.
        /// </summary>
        void ToggleGlow(bool isOn) {
            if(nitroBarEffectsAllowed == false) {
                return;
            }

            if(gameObject.activeInHierarchy == false) {
                return;
            }

            if(glowing == isOn) {
                return;
            }

            if(glowRoutine != null) {
                glowRoutine.Stop();
            }

            glowing = isOn;
            glowRoutine = Routine.Start((isOn) ? GlowEnumerator() : StopGlowEnumerator(), this);
        }

        IEnumerator StopGlowEnumerator() {
            yield return glowImage.DOFade(0f, 0.5f).WaitForCompletion();
        }

        /// <summary>
        /// Fades in over 0.2 s, then flickers forever between a random alpha of 0.5 to 0.8 and
        /// full, each leg taking 0.15 to 0.5 s. It ends only when glowRoutine is stopped.
        /// </summary>
        IEnumerator GlowEnumerator() {
            glowImage.SetAlpha(0);
            glowImage.DOFade(1f, 0.2f);

            for(; ; ) {
                yield return glowImage.DOFade(Random.Range(0.5f, 0.8f), Random.Range(0.15f, 0.5f)).WaitForCompletion();
                yield return glowImage.DOFade(1f, Random.Range(0.15f, 0.5f)).WaitForCompletion();
            }
        }

        Sequence boostActiveSequence;

        private void OnAbilityStateChanged(AbilityStateChangeEvent data) {
            // Ready or Active uses the regular sprite and plays the pop; every other nitro state
            // shows the disabled sprite.
            if(data.AbilityType == VehicleAbilityType.NitroBoost) {
                
                bool isReady = data.AbilityState == AbilityState.Ready;
                bool isActive = data.AbilityState == AbilityState.Active;
                if(isReady || isActive) {
                    regularFill.sprite = regularFillSprite;
                    BoostActiveAnimation();
                } else {
                    regularFill.sprite = disabledFillSprite;
                }
            }
        }

        /// <summary>
        /// Kills any running pop so repeated events restart it from the current scale. The pop
        /// grows to 1.5 (Y over 0.2 s, X over 0.3 s), then springs back to 1 with elastic easing,
        /// starting at 0.1 s for Y and 0.2 s for X.
        /// </summary>
        private void BoostActiveAnimation() {
            if(boostActiveSequence != null) {
                boostActiveSequence.Kill();                
            }

            boostActiveSequence = DOTween.Sequence();
            boostActiveSequence.Append(slider.gameObject.transform.DOScaleY(1.5f, 0.2f));
            boostActiveSequence.Join(slider.gameObject.transform.DOScaleX(1.5f, 0.3f));
            boostActiveSequence.Insert(0.1f, slider.gameObject.transform.DOScaleY(1f, 0.8f).SetEase(Ease.OutElastic));
            boostActiveSequence.Insert(0.2f, slider.gameObject.transform.DOScaleX(1f, 0.8f).SetEase(Ease.OutElastic));
        }

        private void OnStatChangedEvent(OnStatChangedEvent data) {
            if(data.stat.StatType == StatsType.NitroBoostCharge) {
                fractionValue = data.stat.GetCurrentValueFraction();

                // Approximately treats floating-point values next to 1 as a full bar.
                bool isFilled = Mathf.Approximately(fractionValue, 1f);
                ToggleFillEffects(isFilled);
                ToggleGlow(isFilled);
            }
        }

        void ToggleFillEffects(bool filled) {
            if(nitroBarEffectsAllowed == false) {
                return;
            }

            if(filled) {
                fillEffectObject.Play(true);
                regularFill.DOFade(0f, 0.3f);
                previewFill.DOFade(1f, 0.3f);

                // The filled sound is not restarted while it is still playing.
                if(filledAudioPlayer != null && filledAudioPlayer.IsPlaying) {
                    return;
                }
                filledAudioPlayer = filledAudio.Play(this);
            } else {
                if(filledAudioPlayer != null) {
                    filledAudioPlayer.Stop();
                }

                fillEffectObject.Stop(true);
                regularFill.DOFade(1f, 0.3f);
            }
        }

        public void EnableEffects() {
            nitroBarEffectsAllowed = true;
        }

        public void DisableEffects() {
            nitroBarEffectsAllowed = false;
        }

        /// <summary>
        /// Skips the charge check, but the effects gate and the glow's activity checks still apply.
        /// </summary>
        public void ForceNitroBarEffects() {
            ToggleFillEffects(true);
            ToggleGlow(true);
        }

        /// <summary>
        /// Runs every frame, so the bar follows fractionValue without a tween.
        /// </summary>
        public void Update() {
            slider.Value = fractionValue;
            fakeSlideRectTransform.sizeDelta = new Vector2(defaultFakeSliderWidth * fractionValue, fakeSlideRectTransform.sizeDelta.y);
        }

        /// <summary>
        /// Stops the full-charge sound when the window hides.
        /// </summary>
        void IOnWindowHide.OnWindowHide() {
            if(filledAudioPlayer != null) {
                filledAudioPlayer.Stop();
            }
        }
    }
}
