/*
 * Window content for a player level-up. On show it writes the current display level and loads the
 * reward service's chest prefab into a snapshot image. On hide it opens the chest reward window
 * with the rewards passed in earlier. SetRewards must be called before the window is hidden;
 * otherwise ChestRewardWindow receives null.
 */
using System.Collections.Generic;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.UI.Widgets;
using TMPro;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class PlayerLevelUpWindow : MonoBehaviour, IOnWindowShow, IOnWindowHidden
    {
        [Inject]
        private IWindowService windowService;
        [Inject]
        private PlayerLevelService playerLevelService;
        [Inject]
        private RewardService rewardService;

        [SerializeField]
        private TextMeshProUGUI levelText;
        [SerializeField]
        private SnapshotImage prizeSnapShotImage;

        private List<Reward> rewards;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
        }

        public void SetRewards(List<Reward> rewards)
        {
            this.rewards = rewards;
        }

        public void OnWindowShow()
        {
            levelText.text = playerLevelService.CurrentDisplayLevel.ToString();
            prizeSnapShotImage.Load(rewardService.ChestPrefab, true);
        }

        public void OnWindowHidden()
        {
            var chestWindow = windowService.GetWindow<ChestRewardWindow>(WindowID.ChestRewardWindow);
            // Handing the rewards over when this window hides makes the chest window follow this
            // one.
            chestWindow.ShowRewards(rewards);
        }
    }
}
