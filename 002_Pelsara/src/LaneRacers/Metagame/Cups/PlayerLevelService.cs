/*
 * Turns gained experience into player levels. XP is added to the saved total, and once it reaches
 * the next level record's cumulative threshold, the saved level is set from that record. The
 * level-up window then opens with the rewards for the new level. Thresholds and the level count
 * come from the XP levels sheet.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Sheets;
using Pelsara.LaneRacers.UI;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Cups
{
    public class PlayerLevelService : MonoBehaviour
    {
        [Inject] private BasePlayerDataService cachedPlayerDataService;
        [Inject] private RewardService rewardService;
        [Inject] private IWindowService windowService;

        /// <summary>
        /// Injects on first use if needed, so members read before Awake still get the service.
        /// </summary>
        private BasePlayerDataService playerDataService
        {
            get
            {
                if (cachedPlayerDataService == null)
                {
                    ServiceInjector.InjectInto(this);
                }

                return cachedPlayerDataService;
            }
        }

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
        }

        public int CurrentLevel => playerDataService.PlayerData.PlayerLevel.Amount;
        /// <summary>
        /// Shows the saved amount plus one, kept between 1 and the sheet's level count; a saved 0
        /// shows as 1.
        /// </summary>
        public int CurrentDisplayLevel => Mathf.Clamp(
            CurrentLevel + 1,
            1,
            XPLevelsAndRewardsSheet.GetTotalLevelsCount()
        );

        private bool PlayerLevelIncreaseReady
        {
            get
            {
                int currentXpAmount = playerDataService.PlayerData.PlayerXp.Amount;
                XPLevelsAndRewardsRecord nextLevel = XPLevelsAndRewardsSheet.GetNextLevelRecord();

                return currentXpAmount >= nextLevel.CulmulativeExperience;
            }
        }

        public bool WillPlayerLevelUp(int amount)
        {
            // Same test as PlayerLevelIncreaseReady with the amount added, without changing any
            // saved XP.
            int currentXpAmount = playerDataService.PlayerData.PlayerXp.Amount + amount;
            XPLevelsAndRewardsRecord nextLevel = XPLevelsAndRewardsSheet.GetNextLevelRecord();

            return currentXpAmount >= nextLevel.CulmulativeExperience;
        }

        public void IncreasePlayerXp(int increase)
        {
            PlayerData playerData = playerDataService.PlayerData;

            playerData.PlayerXp.AddAmount(increase);

            // The level-up check runs once per call, right after the XP is added.
            ClaimPlayerLevelUpIfAvailable();
        }

        private void ClaimPlayerLevelUpIfAvailable()
        {
            if (PlayerLevelIncreaseReady)
            {
                // The level is saved before the rewards are fetched, so CurrentDisplayLevel
                // already reflects the new level.
                SetPlayerLevelByPlayerXp();

                var rewards = rewardService.GetPlayerLevelRewards(CurrentDisplayLevel);

                var playerLevelUpWindow = windowService.GetWindow<Window>(WindowID.PlayerLevelUpWindow);
                // Passing true also searches inactive children, since the window may not be open
                // yet.
                var window = playerLevelUpWindow.GetComponentInChildren<PlayerLevelUpWindow>(true);

                // Rewards are set before Open so they are in place when the window appears.
                window.SetRewards(rewards);

                windowService.Open(WindowID.PlayerLevelUpWindow, false);
            }
        }

        private void SetPlayerLevelByPlayerXp()
        {
            XPLevelsAndRewardsRecord record = XPLevelsAndRewardsSheet.GetNextLevelRecord();

            playerDataService.PlayerData.PlayerLevel.SetAmount(record.ActualLevel);
        }

        public float PercentPlayerLevelProgress
        {
            get
            {
                PlayerData playerData = playerDataService.PlayerData;

                // At the sheet's last level the bar is full.
                if (playerData.PlayerLevel.Amount == XPLevelsAndRewardsSheet.GetTotalLevelsCount())
                {
                    return 1.0f;
                }

                int currentRecordCumulativeXp = XPLevelsAndRewardsSheet
                    .GetCurrentLevelRecord()
                    .CulmulativeExperience;

                int nextRecordThreshold = XPLevelsAndRewardsSheet
                    .GetNextLevelRecord()
                    .ExperiencePoints;

                // Example: 150 total XP, a current record at 100 cumulative and a next record
                // needing 200 points give (150-100)/200 = 0.25. The result is clamped to the range
                // 0 to 1.
                int currentXpOnRecord = playerData.PlayerXp.Amount - currentRecordCumulativeXp;

                float progress = (float)currentXpOnRecord / nextRecordThreshold;

                return Mathf.Clamp01(progress);
            }
        }
    }
}
