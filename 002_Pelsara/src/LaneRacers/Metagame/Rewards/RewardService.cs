/*
 * Builds reward lists for the post-race spin wheel, for player level-ups and for tutorial
 * milestones, by looking up keys in RewardsSheet. The wheel draws from one of three loot tables,
 * picked by finish position, and one slot can then be swapped for a tutorial reward. That reward
 * is chosen by the player's completed race count, and choosing it also marks its tutorial as
 * active. ProcessMissedTutorialRewards grants and completes any milestone the player has passed
 * without finishing its tutorial. A lazily cloned material is also exposed for rendering skin
 * cards.
 */
using System.Collections.Generic;
using System.Linq;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Metagame.RewardWheel;
using Pelsara.LaneRacers.Metagame.Rewards.Tutorial;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Sheets;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.LaneRacers.UI;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Pelsara.LaneRacers.Metagame.Rewards
{
    public class RewardService : MonoBehaviour
    {
        /// <summary>
        /// Format key for level-up rewards: level 7 gives "LevelUpChest.7".
        /// </summary>
        private const string PLAYER_LEVEL_REWARD_KEY = "LevelUpChest.{0}";
        /// <summary>
        /// Number of keys asked of the loot table for each spin.
        /// </summary>
        private const int WHEEL_REWARD_COUNT = 6;

        [Inject]
        private RaceController raceController;
        [Inject]
        private BasePlayerDataService playerDataService;
        [Inject]
        private TutorialService tutorialService;
        
        [SerializeField]
        private LootTableSheet goldWheelLootTable;
        [SerializeField]
        private LootTableSheet silverWheelLootTable;
        [SerializeField]
        private LootTableSheet bronzeWheelLootTable;
        [SerializeField]
        private GameObject chestPrefab;
        [SerializeField]
        private Material vehicleSkinCardBlitMaterial;

        private Material skinBlitMaterialInstance;


        public GameObject ChestPrefab { get { return chestPrefab; } }
        /// <summary>
        /// The serialized material is cloned on first access and the clone is reused afterwards, so
        /// changes made through it stay off the material asset.
        /// </summary>
        public Material SkinBlitMaterialInstance
        {
            get
            {
                if (skinBlitMaterialInstance == null)
                {
                    skinBlitMaterialInstance = Instantiate(vehicleSkinCardBlitMaterial);
                }
                return skinBlitMaterialInstance;
            }
        }

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
        }

        /// <summary>
        /// A finish position of 1 uses the gold table and 2 uses silver; every other value,
        /// including 0 or 5, falls to bronze.
        /// </summary>
        public List<Reward> GetWheelRewards()
        {
            List<Reward> rewards = null;
            int position = raceController.PlayerVehicle.RaceController.FinishPosition;
            switch (position)
            {
                case 1:     // Gold wheel
                    rewards = GetLootTableRewards(goldWheelLootTable);
                    break;
                case 2:     // Silver wheel
                    rewards = GetLootTableRewards(silverWheelLootTable);
                    break;
                default:    // Bronze wheel
                    rewards = GetLootTableRewards(bronzeWheelLootTable);
                    break;
            }
            // When a tutorial milestone applies, it takes the first wheel slot. The old reward's
            // visual is destroyed first so that no orphaned object stays in the scene.
            Reward tutorialReward = GetTutorialReward();
            if (tutorialReward == null)
            {
                return rewards;
            }
            rewards[0].RemoveVisual();
            rewards[0] = tutorialReward;
            return rewards;
        }

        /// <summary>
        /// Returns the first entry whose RequiredWins exactly equals CompletedRaces, so with 3
        /// completed races only an entry needing 3 matches. Only the first reward of that entry's
        /// key is used, and its tutorial is set active as a side effect. Returns null when no entry
        /// matches.
        /// </summary>
        private Reward GetTutorialReward()
        {
            for (int i = 0; i < Enum<TutorialReward>.Values.Count; i++)
            {
                TutorialReward value = Enum<TutorialReward>.Values[i];
                if (value.RequiredWins == playerDataService.PlayerData.CompletedRaces)
                {
                    tutorialService.SetAsActiveTutorial(value.TutorialId);
                    return GetRewards(value.Reward).First();
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike the exact match used on the wheel, this pays every entry whose win count has been
        /// reached and whose tutorial is not yet complete. Each reward is processed and then has
        /// its visual removed, and the tutorial is marked complete so the same entry is not paid
        /// again on a later call.
        /// </summary>
        public void ProcessMissedTutorialRewards()
        {
            for (int i = 0; i < Enum<TutorialReward>.Values.Count; i++)
            {
                TutorialReward value = Enum<TutorialReward>.Values[i];
                if (value.RequiredWins > playerDataService.PlayerData.CompletedRaces)
                {
                    // We haven't reached the required amount of wins
                    continue;
                }

                if (tutorialService.DidCompleteTutorial(value.TutorialId))
                {
                    // We've already completed the tutorial
                    continue;
                }

                List<Reward> rewards = GetRewards(value.Reward);
                for (int j = 0; j < rewards.Count; j++)
                {
                    Reward reward = rewards[j];
                    reward.Process();
                    reward.RemoveVisual();
                }
                tutorialService.CompleteTutorial(value.TutorialId);
            }
        }

        /// <summary>
        /// A single key can expand to several rewards, so the list can hold more than
        /// WHEEL_REWARD_COUNT items.
        /// </summary>
        private List<Reward> GetLootTableRewards(LootTableSheet lootTable)
        {
            string[] rewardKeys = lootTable.SelectRandomRewards(WHEEL_REWARD_COUNT);
            List<Reward> rewards = new List<Reward>();
            for (int i = 0; i < rewardKeys.Length; i++) // 6 rewards on the spin wheel
            {
                rewards.AddRange(GetRewards(rewardKeys[i]));
            }
            return rewards;
        }

        /// <summary>
        /// Returns null rather than throwing when the key is not in the sheet.
        /// </summary>
        public List<Reward> GetRewards(string rewardsKey)
        {
            RewardsRecord rewardRecord = RewardsSheet.Instance[rewardsKey];
            if (rewardRecord == null)
            {
                return null;
            }
            return rewardRecord.GetRewards();
        }

        public bool IsRewardChest(string rewardsKey)
        {
            RewardsRecord rewardRecord = RewardsSheet.Instance[rewardsKey];
            if (rewardRecord == null)
            {
                return false;
            }
            return rewardRecord.IsChest;
        }

        public List<Reward> GetPlayerLevelRewards(int playerLevel)
        {
            string rewardsKey = string.Format(PLAYER_LEVEL_REWARD_KEY, playerLevel);
            return GetRewards(rewardsKey);
        }
    }
}
