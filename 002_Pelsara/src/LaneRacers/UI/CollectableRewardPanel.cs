/*
 * Fills a preview panel for a collectable reward: the card amount, a rarity and type label, a
 * progress text and fill bar, and a hint for the cards still needed. Localized texts get their
 * values from parameter-handler closures. ShowPanel does the setup at once and then schedules
 * tweens. After 1 s the card stack is laid out. Also after a 1 s delay, the progress number counts
 * from the collected amount to collected plus reward value over 0.5 s. When that count ends, the
 * upgrade hint is checked and the fill bar gets its new value.
 */
using DG.Tweening;
using Pelsara.Localizations;
using Pelsara.Localizations.UI;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.UI.Widgets;
using TMPro;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    /// <summary>
    /// Handles all the data preview shown for a collectable reward.
    /// Essentialy just a wrapper around anything related to the preview gui.
    /// </summary>
    public class CollectableRewardPanel : MonoBehaviour
    {
        [SerializeField] private TextMeshProLocalization upgradeAvailableText;
        [SerializeField] private TextMeshProLocalization cardsToUnlockText;
        [SerializeField] private TextMeshProLocalization cardAmountText;
        [SerializeField] private TextMeshProLocalization upgradeProgressText;
        [SerializeField] private TextMeshProUGUI rarityTypeText;
        [SerializeField] private YellowFillbarGUISubPrefab fillbar;

        /// <summary>
        /// Delayed callbacks read this field when they run, so calling ShowPanel again before they
        /// finish makes them use the newer reward.
        /// </summary>
        private CollectableReward currentReward;

        public void ShowPanel(Reward reward)
        {
            // The as cast gives null for any other reward type, and the panel is then hidden.
            var collectableReward = reward as CollectableReward;

            if (collectableReward != null)
            {
                ShowPanel(collectableReward);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        public void ShowPanel(CollectableReward reward)
        {
            this.currentReward = reward;
            gameObject.SetActive(true);
            upgradeAvailableText.gameObject.SetActive(false);

            var isVehicleCard = currentReward.RewardType == RewardTypes.VehicleCard;

            // The scale tween is killed and the scale set to zero, so the upgrade hint's elastic
            // pop-in always starts from nothing.
            upgradeAvailableText.transform.DOKill();
            upgradeAvailableText.transform.localScale = Vector3.zero;
            cardAmountText.transform.parent.gameObject.SetActive(true);
            SetCardAmountParameter(currentReward.Value);

            // Relies on the reward's Instance being a CardRewardVisual. The as cast would give
            // null, and the next line would throw.
            var cardRewardVisual = currentReward.Instance as CardRewardVisual;
            cardRewardVisual.SetVisuals();
            cardRewardVisual.Populate(currentReward.Value);

            rarityTypeText.text = $"{ currentReward.Rarity.LocalizationKey.Localize()} { currentReward.TypeName() }";
            rarityTypeText.color = currentReward.Rarity.UiColor;

            DOTween.Sequence().SetDelay(1f).AppendCallback(() =>
           {
               cardRewardVisual.Show(false);
           });

            SetCardProgressParameter(currentReward.GetCollectedAmount());
            // The bar jumps straight to the old progress. For example, 3 collected of 10 gives
            // 0.3, and UpdateSlider later sets (3 + 4) / 10 = 0.7 for a reward of 4.
            fillbar.Instance.SetValueInstant((float)currentReward.GetCollectedAmount() / (float)currentReward.GetMaxToCollect());
            UpdateCardsToUnlockText(isVehicleCard);

            DOTween.Sequence().
                Append(DOTween.To(SetCardProgressParameter, currentReward.GetCollectedAmount(), (currentReward.GetCollectedAmount() + currentReward.Value), 0.5f).SetDelay(1f)).
                AppendCallback(ProgressSliderTweenComplete).
                AppendCallback(UpdateSlider);
        }

        private void UpdateCardsToUnlockText(bool isVehicleCard)
        {
            // Vehicle cards use the level requirement text, and other types use the unlock
            // requirement text.
            cardsToUnlockText.Key = isVehicleCard ? LocalizationKeys.RewardLevelRequirement : LocalizationKeys.RewardUnlockRequirement;
            // The value is clamped at zero. For example, max 10, reward 4 and 3 collected gives 3
            // cards needed. If the reward reaches the max, the result is 0 and the text is hidden.
            int cardsRequired = Mathf.Max(0, currentReward.GetMaxToCollect() - currentReward.Value - currentReward.GetCollectedAmount());
            cardsToUnlockText.SetParametersHandler(() => { return new string[] { cardsRequired.ToString() }; });
            cardsToUnlockText.gameObject.SetActive(cardsRequired > 0);
        }

        private void UpdateSlider()
        {
            fillbar.Instance.Value = (float)(currentReward.GetCollectedAmount() + currentReward.Value) / (float)currentReward.GetMaxToCollect();
        }

        private void ProgressSliderTweenComplete()
        {
            if (currentReward.RewardType != RewardTypes.VehicleCard)
            {
                return;
            }

            // The upgrade hint only pops in for vehicle cards whose new total reaches the maximum.
            if ((currentReward.GetCollectedAmount() + currentReward.Value) >= currentReward.GetMaxToCollect())
            {
                upgradeAvailableText.gameObject.SetActive(true);
                upgradeAvailableText.transform.DOScale(1, 0.35f).SetEase(Ease.OutElastic);
            }
        }

        private void SetCardProgressParameter(float amount)
        {
            // The int cast truncates the tweened float, and Min caps the display at the maximum.
            // For example, 8 collected plus 5 against a max of 10 shows 10/10.
            upgradeProgressText.SetParametersHandler(() => { return new string[] { Mathf.Min((int)amount, currentReward.GetMaxToCollect()).ToString(), currentReward.GetMaxToCollect().ToString() }; });
        }

        private void SetCardAmountParameter(int amount)
        {
            cardAmountText.SetParametersHandler(() => { return new string[] { amount.ToString() }; });
        }
    }
}
