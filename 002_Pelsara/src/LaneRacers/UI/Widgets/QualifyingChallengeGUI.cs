/*
 * Shows the active qualifying challenge: its description, league, reward preview, and a progress
 * slider with an "x / max" label. Setup reads the challenge from player data and must run before
 * SetValue or AddValue, because it sets totalValue, which every tween step divides by. Progress
 * changes animate over 0.5 s from the last displayed value.
 */
using DG.Tweening;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.UI.Cups;
using Pelsara.Localizations;
using TMPro;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Widgets
{
    public class QualifyingChallengeGUI : MonoBehaviour
    {
        /// <summary>
        /// Static, so every instance shares the same service references.
        /// </summary>
        private static ServiceReference<BasePlayerDataService> playerDataService;
        private static ServiceReference<CupsService> cupsService;

        [SerializeField] private TextMeshProUGUI challengeDescriptionText;
        [SerializeField] private TextMeshProUGUI completeToProgressText;
        [SerializeField] private CupTitleGUISubPrefab cupTitleGuiSubPrefab;
        [SerializeField] private PositionSlider positionSlider;
        [SerializeField] private TextMeshProUGUI progressText;
        [SerializeField] private SnapshotImage rewardSnapshotImage;
        [SerializeField] private TextMeshProUGUI rewardTitle;
        [SerializeField] private TextMeshProUGUI leagueText;
        private float currentValue;
        private float totalValue;

        public void Setup()
        {
            var challenge = playerDataService.Reference.PlayerData.CupData.ActiveChallenge;

            if (challenge == null)
            {
                // Without an active challenge nothing is changed, so earlier values stay on
                // screen.
                return;
            }

            if (cupTitleGuiSubPrefab != null)
            {
                cupTitleGuiSubPrefab.Instance.ShowText(false);
            }

            var title = challenge.GetLocalizedDescription();

            if (challenge.IsChest())
            {
                rewardSnapshotImage.Load(cupsService.Reference.ChestPrefab, true);

                if (rewardTitle != null)
                {
                    rewardTitle.text = LocalizationKeys.GeneralLootChest.Localized;
                }
            }
            else
            {
                var rewards = challenge.GetRewards();
                // The first reward supplies the preview and the title. Every reward, including
                // that one, then has RemoveVisual called after the preview is created.
                var reward = rewards[0];
                reward.PreselectedItem.CreatePreview(rewardSnapshotImage);

                if (rewardTitle != null)
                {
                    rewardTitle.text = reward.Name;
                }

                for (var i = 0; i < rewards.Count; i++)
                {
                    reward = rewards[i];
                    reward.RemoveVisual();
                }
            }

            leagueText.text = playerDataService.Reference.PlayerData.CupData.GetCurrentLeagueName();
            challengeDescriptionText.text = title;
            totalValue = challenge.ProgressMax;

            if (completeToProgressText != null)
            {
                completeToProgressText.text = LocalizationKeys.PodiumCompleteToPromote.FormatLocalized(playerDataService.Reference.PlayerData.CupData.GetNextLeagueID().LocalizatedName);
            }

            // Not animated, so the initial progress appears immediately.
            SetValue(challenge.ProgressCurrent, false);
        }

        public void SetValue(float finalValue, bool animated = true)
        {
            var tweener = DG.Tweening.DOVirtual.Float(currentValue, finalValue, 0.5f, value =>
            {
                // The slider gets a fraction, and the label rounds and clamps to 0..max. For
                // example, totalValue 200 and value 250.4 give slider 1.252 and label "200 / 200".
                positionSlider.Value = value / totalValue;
                currentValue = value;
                var maxInt = Mathf.RoundToInt(totalValue);
                progressText.text = string.Format("{0} / {1}", Mathf.Clamp(Mathf.Round(value), 0.0f, maxInt), maxInt);
            });

            if (!animated)
            {
                // Completing the tween at once jumps to finalValue and runs the update callback
                // with it.
                tweener.Complete();
            }
        }

        public void AddValue(int addedValue)
        {
            // Adds to currentValue, which during a running animation is the tween's latest step
            // rather than its target.
            SetValue(currentValue + addedValue);
        }
    }
}
