/*
 * Shows the prize for the player's current cup tier when the window appears. It pulses the cup
 * title, hides the title's text, and renders a preview of that tier's first challenge into a
 * snapshot image. The player data and reward services are injected when the window is initialized,
 * and every later step reads saved cup data and the chest prefab through those fields. The close
 * button closes the window again.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.Challenges;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.UI.Cups;
using Pelsara.LaneRacers.UI.Widgets;
using Pelsara.LaneRacers.Utility;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI
{
    public class TierCompletedWindow : Window, IOnWindowShow, IOnWindowInitialized
    {
        [Inject] private BasePlayerDataService dataService = null;
        [Inject] private RewardService rewardService = null;

        [SerializeField] private CupTitleGUISubPrefab cupTitleGuiSubPrefab = null;
        [SerializeField] private Button closeButton = null;
        [SerializeField] private SnapshotImage prizeSnapshot = null;

        /// <summary>
        /// Injection happens here, so OnWindowShow and SetPrize rely on this call having run first.
        /// </summary>
        public void OnWindowInitialized(Framework.UserInterface.Window window)
        {
            ServiceInjector.InjectInto(this);
        }
        private void SetPrize()
        {
            // The saved Tier value is used directly as an index into the tier challenge list, and
            // only that tier's first challenge is previewed. For example, with Tier 2 the preview
            // comes from TierChallenges[2].Challenges[0].
            List<TierChallenges> challenges = dataService.PlayerData.CupData.TierChallenges;
            var tierChallenges = challenges[dataService.PlayerData.CupData.Tier];
            Challenge challenge = tierChallenges.Challenges[0];

            CreatePreview(prizeSnapshot, challenge);
        }
        
        private void CreatePreview(SnapshotImage snapshotImage, Challenge challenge)
        {
            // Chest challenges show the reward service's shared chest prefab instead of a
            // per-reward item.
            if (challenge.IsChest())
            {
                snapshotImage.Load(rewardService.ChestPrefab, true);
            }
            else
            {
                // The first reward's preselected item draws the preview. After that, RemoveVisual
                // is called on every reward, including the first one whose preview was just
                // created.
                List<Reward> rewards = challenge.GetRewards();
                rewards[0].PreselectedItem.CreatePreview(snapshotImage);
                for (int i = 0; i < rewards.Count; i++)
                {
                    Reward reward = rewards[i];
                    reward.RemoveVisual();
                }
            }
        }

        public void OnWindowShow()
        {
            CupTitleGUI cupTitleGui = cupTitleGuiSubPrefab.Instance;
            cupTitleGui.Pulse();
            cupTitleGui.ShowText(false);
            SetPrize();

            closeButton.onClick.AddListener(OnCloseClick);
        }

        private void OnCloseClick()
        {
            Close(false);
        }
    }
}
