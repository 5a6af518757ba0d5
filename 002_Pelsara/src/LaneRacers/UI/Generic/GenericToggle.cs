/*
 * Animated on/off switch for a Toggle. Each value change fades the on and off background images in
 * opposite directions and slides the knob to one of two anchored x positions. Setup happens when
 * the window initializes: the switch snaps to off, subscribes to the Toggle, then snaps to its
 * current value. The tweens use unscaled time, so they still play while Time.timeScale is 0.
 */
using UnityEngine;
using UnityEngine.UI;
using Pelsara.Framework.UserInterface;
using DG.Tweening;

namespace Pelsara.LaneRacers.UI.Generic
{
    [RequireComponent(typeof(Toggle))]
    public class GenericToggle : MonoBehaviour, IOnWindowInitialized
    {
        /// <summary>
        /// Anchored x positions of the knob: 190 when on, 88 when off. Both belong to the prefab's
        /// layout.
        /// </summary>
        private const float ON_ANCHORED_POSITION_X = 190f;
        private const float OFF_ANCHORED_POSITION_X = 88f;

        #region Cached Variables
        private Toggle cachedToggle;
        #endregion

        #region Public Properties
        public Toggle Toggle
        {
            get
            {
                if (cachedToggle == null)
                {
                    cachedToggle = this.GetComponent<Toggle>();
                }
                return cachedToggle;
            }
        }
        #endregion

        #region SerializeFields
        [SerializeField]
        private Image toggleButton;

        [SerializeField]
        private Image onBackgroundImage;

        [SerializeField]
        private Image offBackgroundImage;
        #endregion

        #region Variabels
        private bool isFirst;
        #endregion

        [SerializeField]
        private bool firstNonAnimated = true;

        #region IOnWindowInitialized
        void IOnWindowInitialized.OnWindowInitialized(Window window)
        {
            // Snaps to a known off state without animation before subscribing. The next line then
            // snaps to the real value.
            this.ToggleIt(false, false);

            this.Toggle.onValueChanged.AddListener(this.OnToggleValueChanged);

            this.ToggleIt(this.Toggle.isOn, false);
        }
        #endregion

        /// <summary>
        /// This will unregister the listeners.
        /// </summary>
        private void OnDestroy()
        {
            this.Toggle.onValueChanged.RemoveListener(this.OnToggleValueChanged);
        }

        /// <summary>
        /// Called when the toogle value changed.
        /// This will toggle it.
        /// </summary>
        /// <param name="isOn"></param>
        private void OnToggleValueChanged(bool isOn)
        {
            this.ToggleIt(isOn);
        }

        /// <summary>
        /// This will either toggle it.
        /// You can apply an animation for the on/off switch, if it was done by the user.
        /// </summary>
        /// <param name="isOn"></param>
        /// <param name="animated"></param>
        private void ToggleIt(bool isOn, bool animated = true)
        {
            if(this.firstNonAnimated && this.isFirst)
            {
                animated = false;
            }

            this.isFirst = false;

            // Stops any running tweens on these targets. Toggling quickly then cannot leave an
            // older tween fighting the new one.
            this.offBackgroundImage.DOKill();
            this.onBackgroundImage.DOKill();
            this.toggleButton.rectTransform.DOKill();

            Tween offFadeTween;
            Tween onFadeTween;
            Tween moveTween;
            if (isOn)
            {
                offFadeTween = this.offBackgroundImage.DOFade(0f, 0.3f);
                onFadeTween = this.onBackgroundImage.DOFade(1f, 0.3f);
                moveTween = this.toggleButton.rectTransform.DOAnchorPosX(ON_ANCHORED_POSITION_X, 0.5f, false)
                    .SetEase(Ease.OutBack);
            }
            else
            {
                offFadeTween = this.offBackgroundImage.DOFade(1f, 0.3f);
                onFadeTween = this.onBackgroundImage.DOFade(0f, 0.3f);
                moveTween = this.toggleButton.rectTransform.DOAnchorPosX(OFF_ANCHORED_POSITION_X, 0.5f, false)
                    .SetEase(Ease.OutBack);
            }

            // Passing true makes the tweens ignore Time.timeScale, so the switch still animates in
            // a paused menu.
            offFadeTween.SetUpdate(true);
            onFadeTween.SetUpdate(true);
            moveTween.SetUpdate(true);

            // Complete jumps each tween to its end value at once, so a non-animated call shows the
            // final state in the same frame.
            if(!animated)
            {
                offFadeTween?.Complete();
                onFadeTween?.Complete();
                moveTween?.Complete();
            }
        }
    }
}
