/*
 * Shows one cup tier row. It compares this row's league index with the player's current cup tier
 * to pick a status text key, a title colour and a header sprite. It also shows a medal texture and
 * a snapshot preview of the tier's last challenge. Services are injected in Awake, so Initialize
 * has to run after Awake. Initialize stores the index, starts the medal load and draws the row.
 * Each window show redraws the row from live save data, and each window hide drops the reward
 * visual that the snapshot created.
 */
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Database.Leagues;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.PlayerSaveData;
using UnityEngine;
using Pelsara.LaneRacers.UI.Generic;
using TMPro;
using Pelsara.Localizations;
using Pelsara.Localizations.UI;
using UnityEngine.UI;
using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.UI.Widgets;

namespace Pelsara.LaneRacers.UI.Cups
{
    public class TierStatusGUI : MonoBehaviour, IItemGUI<LeagueID>, IOnWindowShow, IOnWindowHide
    {
        [Inject]
        private BasePlayerDataService dataService;
        [Inject]
        private CupsService cupsService;
        [SerializeField]
        private TextMeshProUGUI tierTitle;
        [SerializeField]
        private TextMeshProLocalization tierStatusLocalization;
        [SerializeField]
        private Image tierHeaderImage;
        [SerializeField]
        private Color completedTextColor;
        [SerializeField]
        private Sprite completedTierSprite;

        [SerializeField]
        private Color inProgressTextColor;
        [SerializeField]
        private Sprite inProgressTierSprite;

        [SerializeField]
        private Color lockedTextColor;
        [SerializeField]
        private Sprite lockedTierSprite;

        [SerializeField]
        private Image challengeCompletedIcon;
        [SerializeField]
        private SnapshotImage tierSnapshotImage;
        [SerializeField]
        private RawImage medalRawImage;

        /// <summary>
        /// Set only on the non-chest path of PopulateSnapshot. OnWindowHide clears it and checks it
        /// for null, so it knows whether there is a visual to remove.
        /// </summary>
        private Reward reward;
        private int index;

        /// <summary>
        /// Read from save data on every use, so a redraw on window show reflects any tier progress
        /// made since Initialize.
        /// </summary>
        private int CurrentTier => dataService.PlayerData.CupData.Tier;

        private void Awake()
        {
            // Fills dataService and cupsService. Initialize and UpdateDisplay use both and fail if
            // they are still unset.
            ServiceInjector.InjectInto(this);
        }

        public void Initialize(LeagueID targetItem)
        {
            // Renames the GameObject so each row can be told apart in the hierarchy.
            name = $"{targetItem.LocalizatedName} [{targetItem.LeagueTierIndex}]";

            index = targetItem.LeagueIndex;
            tierTitle.text = dataService.PlayerData.CupData.GetLeagueName(index);

            // The medal stays hidden until the texture callback runs, which may be later than this
            // call. That way no empty image shows in the meantime.
            medalRawImage.gameObject.SetActive(false);
            targetItem.LoadMedalTexture((Texture texture) =>
            {
                medalRawImage.texture = texture;
                medalRawImage.gameObject.SetActive(true);
            });

            UpdateDisplay();
        }

        private void UpdateDisplay()
        {
            // Example with CurrentTier 2: index 1 shows the completed icon and hides the snapshot,
            // while index 2 or 3 hides the icon and shows the snapshot.
            challengeCompletedIcon.gameObject.SetActive(index < CurrentTier);
            tierSnapshotImage.gameObject.SetActive(index >= CurrentTier);

            Color color;
            Sprite sprite;

            // Lower than the current tier counts as completed, higher counts as locked, and equal
            // counts as in progress.
            if (index < CurrentTier)
            {
                tierStatusLocalization.Key = LocalizationKeys.CupOverviewCompleted;
                color = completedTextColor;
                sprite = completedTierSprite;
            }
            else if (index > CurrentTier)
            {
                tierStatusLocalization.Key = LocalizationKeys.CupOverviewLocked;
                color = lockedTextColor;
                sprite = lockedTierSprite;
            }
            else
            {
                tierStatusLocalization.Key = LocalizationKeys.CupOverviewInProgress;
                color = inProgressTextColor;
                sprite = inProgressTierSprite;
            }

            tierTitle.color = color;
            tierHeaderImage.sprite = sprite;

            // Runs for completed tiers as well, even though their snapshot object was just hidden.
            PopulateSnapshot();
        }

        private void PopulateSnapshot()
        {
            // The preview always comes from the tier's last challenge. The tier must have at least
            // one challenge, because Linq Last throws on an empty sequence.
            var challenges = dataService.PlayerData.CupData.TierChallenges[index].Challenges;
            var lastChallenge = challenges.Last();
            if (lastChallenge.IsChest())
            {
                tierSnapshotImage.Load(cupsService.ChestPrefab, true);
            }
            else
            {
                var rewards = lastChallenge.GetRewards();
                // Only the first reward is previewed, so GetRewards must return at least one
                // entry.
                reward = rewards[0];
                reward.PreselectedItem.CreatePreview(tierSnapshotImage);
            }
        }

        /// <summary>
        /// Redrawn on each show, because the player's tier may have changed while the window was
        /// hidden.
        /// </summary>
        void IOnWindowShow.OnWindowShow()
        {
            UpdateDisplay();
        }

        public void OnWindowHide()
        {
            if(reward == null)
            {
                return;
            }

            reward.RemoveVisual();
            reward = null;
        }
    }
}
