/*
 * Shows a coin counter that pops up when the player's picked-up coin total rises, then hides again
 * after a quiet period. Window show and hide add and remove the OnCurrencyChanged handler. Each
 * increase goes through DisplayNewAmount, which resets the cooldown and tweens the number. Update
 * counts the cooldown down and calls Hide when it reaches zero. isDisplaying guards Show and Hide,
 * and both kill running tweens on the icon and text first.
 */
using DG.Tweening;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Gameplay;
using TMPro;
using UnityEngine;
using Pelsara.LaneRacers.UI.Generic;

namespace Pelsara.LaneRacers.UI
{
    public class CoinGUI : MonoBehaviour, IOnWindowShow, IOnWindowHide
    {
        [SerializeField]
        private float screenTime = 2.0f;

        [Inject]
        private RaceController raceController;

        [SerializeField]
        private AnimatedImage animatedImage;
        [SerializeField]
        private TextMeshProUGUI valueText;

        private int currentDisplayingAmount;
        private float coolDown;
        /// <summary>
        /// Starts true so that the Hide(false) call in Awake passes its guard and snaps the widget
        /// hidden.
        /// </summary>
        private bool isDisplaying = true;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
            this.Hide(false);
        }

        private void Update()
        {
            // Once the cooldown is zero this runs every frame, but Hide returns at once after the
            // first call.
            if (this.coolDown <= 0)
            {
                this.Hide(true);
            }

            coolDown -= Time.deltaTime;
            coolDown = Mathf.Clamp(coolDown, 0, float.MaxValue);
        }


        private void Hide(bool animated = true)
        {
            if (!this.isDisplaying)
            {
                return;
            }

            this.isDisplaying = false;
            DOTween.Kill(animatedImage.transform, false);
            DOTween.Kill(this.valueText, false);

            var imageTween = animatedImage.transform.DOScale(0, 0.5f)
                .SetEase(Ease.InBack);

            var valueTween = this.valueText.DOFade(0, 0.3f);

            // With animated false both tweens are completed at once, jumping straight to scale 0
            // and full transparency.
            if (!animated)
            {
                if (null != imageTween)
                {
                    imageTween.Complete();
                }

                if (null != valueTween)
                {
                    valueTween.Complete();
                }
            }
        }

        private void Show()
        {
            if (this.isDisplaying)
            {
                return;
            }

            this.isDisplaying = true;
            DOTween.Kill(animatedImage.transform, false);
            DOTween.Kill(this.valueText, false);

            // The icon pops back with an overshooting ease and restarts its own animation only
            // after the pop ends.
            animatedImage.transform.DOScale(1, 0.5f)
                .SetEase(Ease.OutBack)
                .OnComplete(() => { animatedImage.Restart(); });

            this.valueText.DOFade(1, 0.3f);
        }

        private void DisplayNewAmount(int amount)
        {
            this.currentDisplayingAmount = amount;
            this.coolDown = this.screenTime;

            DOTween.Kill(this.currentDisplayingAmount, false);

            DOTween.To(() => this.currentDisplayingAmount, x => this.currentDisplayingAmount = x, amount, 0.5f)
                .OnUpdate(OnValueUpdated);

            if (!isDisplaying)
            {
                this.Show();
            }
            else
            {
                // When already visible, restarting the icon still gives feedback for each new
                // gain.
                this.animatedImage.Restart();
            }
        }

        private void OnValueUpdated()
        {
            this.valueText.text = this.currentDisplayingAmount.ToString();
        }

        private void OnCurrencyChanged(int newAmount)
        {
            // Only increases are shown: with 10 stored, 12 displays the counter, while 10 or 8 are
            // stored without touching the text or the cooldown.
            if (newAmount <= this.currentDisplayingAmount)
            {
                this.currentDisplayingAmount = newAmount;
                return;
            }

            this.DisplayNewAmount(newAmount);
        }

        #region IOnWindowShow

        void IOnWindowShow.OnWindowShow()
        {
            // Coin changes reach the counter only between window show and hide.
            raceController.PlayerVehicle.RaceController.PickedUpCoins.OnCurrencyChanged += OnCurrencyChanged;
        }

        #endregion

        #region IOnWindowHide

        void IOnWindowHide.OnWindowHide()
        {
            raceController.PlayerVehicle.RaceController.PickedUpCoins.OnCurrencyChanged -= OnCurrencyChanged;
        }

        #endregion
    }
}
