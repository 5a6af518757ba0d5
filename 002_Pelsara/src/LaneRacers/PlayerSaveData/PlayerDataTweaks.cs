/*
 * Debug actions for the tweak panel that edit the live player data: unlocking content, setting
 * currencies, spin tokens, XP, streaks and language. Each action reaches its services through
 * ServiceReference properties and changes PlayerData in place. Most of them call SetDirty
 * afterwards, so the change is written with the next save. GiveMeTheGoods builds on CashCashMoney
 * and TutorialTweaks, while GiveMeAlmostTheGoods leaves every collectable one duplicate short of
 * its target.
 */
using Pelsara.LaneRacers.Sheets;
using UnityEngine;
using Pelsara.Framework.TweakPanel;
using System.Collections.Generic;
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.Gameplay.Trail;
using Pelsara.LaneRacers.Metagame.Challenges;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.LaneRacers.Tweaking;
using Pelsara.LaneRacers.PlayerSaveData.SaveData;
using Pelsara.LaneRacers.Graphics;


namespace Pelsara.LaneRacers.PlayerSaveData
{
    [TweakableClass("General")]
    public class PlayerDataTweaks : MonoBehaviour
    {
        private ServiceReference<BasePlayerDataService> playerDataServiceReference;
        private ServiceReference<TutorialService> tutorialServiceReference;
        private ServiceReference<RewardService> rewardServiceReference;
        private ServiceReference<PlayerLevelService> playerLevelServiceReference;

        /// <summary>
        /// Each of these properties reads .Reference on every access.
        /// </summary>
        private BasePlayerDataService playerDataService
        {
            get { return playerDataServiceReference.Reference; }
        }

        private TutorialService tutorialService
        {
            get { return tutorialServiceReference.Reference; }
        }

        private RewardService rewardService
        {
            get { return rewardServiceReference.Reference; }
        }

        private PlayerLevelService playerLevelService
        {
            get { return playerLevelServiceReference.Reference; }
        }



        [TweakAction]
        private void ResetPlayerData()
        {
            // Resets the profile and then quits. In the Unity editor Application.Quit does
            // nothing, so play mode keeps running with the reset data.
            playerDataService.Reset();
            Application.Quit();
        }

        [TweakAction]
        private void IncreaseXpToNextLevel()
        {
            Debug.Log("------------");

            int playerLevel = playerDataService.PlayerData.PlayerLevel.Amount;
            // The logged level is the stored amount plus one.
            Debug.Log("Current level : " + (playerLevel + 1));
            Debug.Log("Current Xp : " + playerDataService.PlayerData.PlayerXp.Amount);

            Sheets.XPLevelsAndRewardsRecord nextLevelData = XPLevelsAndRewardsSheet.GetNextLevelRecord();
            // The increase is the next level's cumulative XP minus the current XP. With 300
            // cumulative and 120 current it is 180, which lands exactly on the threshold.
            int increase = nextLevelData.CulmulativeExperience - playerDataService.PlayerData.PlayerXp.Amount;

            // Logs the per-level ExperiencePoints, while the increase above uses
            // CulmulativeExperience.
            Debug.Log("nextLevelData value : " + nextLevelData.ExperiencePoints);
            Debug.Log("increase : " + increase);

            playerLevelService.IncreasePlayerXp(increase);

            Debug.Log("New level : " + (playerDataService.PlayerData.PlayerLevel.Amount + 1));
            Debug.Log("New Xp : " + playerDataService.PlayerData.PlayerXp.Amount);

            // Marks the data dirty after the XP change so that the new level and XP are saved.
            playerDataService.SetDirty();
        }

        [TweakAction]
        private void AddFiftyXp()
        {
            // Goes straight through the level service and does not call SetDirty.
            playerLevelService.IncreasePlayerXp(50);
        }

        [TweakAction]
        private void SetSpinTokenCountToZero()
        {
            // Sets an exact token count, replacing whatever was held before.
            playerDataService.PlayerData.SpinTokens.SetAmount(0);
            playerDataService.SetDirty();
        }

        [TweakAction]
        private void SetSpinTokenCountToOne()
        {
            playerDataService.PlayerData.SpinTokens.SetAmount(1);
            playerDataService.SetDirty();
        }

        [TweakAction]
        private void SetSpinTokenCountToTwo()
        {
            playerDataService.PlayerData.SpinTokens.SetAmount(2);
            playerDataService.SetDirty();
        }

        [TweakAction]
        private void ClearWinStreak()
        {
            // Resets the streak to zero and marks the data for saving.
            playerDataService.PlayerData.WinStreak = 0;
            playerDataService.SetDirty();
        }

        [TweakAction]
        private void ClearDifficulty()
        {
            playerDataService.PlayerData.Difficulty = 0;
            playerDataService.SetDirty();
        }
        
        private void UncompleteTutorial(TutorialId id)
        {
            playerDataService.PlayerData.CompletedTutorials.Remove(id);
            playerDataService.SetDirty();
        }
        
        [TweakAction]
        private void GiveMeTheGoods()
        {
            // Unlocks every trail, skin, vehicle and clothing item. Vehicles go through
            // VehicleCollection.Get, and the other kinds go through AddItem.
            for (int i = 0; i < Enum<TrailConfig>.Values.Count; i++)
            {
                VehicleTrailData vehicleTrailData = playerDataService.PlayerData.VehicleTrailCollection.AddItem(Enum<TrailConfig>.Values[i]);
                vehicleTrailData.State = CollectableState.Unlocked;
            }

            for (int i = 0; i < Enum<VehicleSkin>.Values.Count; i++)
            {
                VehicleSkinData vehicleSkinData = playerDataService.PlayerData.VehicleSkinCollection.AddItem(Enum<VehicleSkin>.Values[i]);
                vehicleSkinData.State = CollectableState.Unlocked;
            }

            for (int i = 0; i < Enum<VehicleConfig>.Values.Count; i++)
            {
                VehicleData vehicleData = playerDataService.PlayerData.VehicleCollection.Get(Enum<VehicleConfig>.Values[i]);
                vehicleData.State = CollectableState.Unlocked;
            }

            for (int i = 0; i < Enum<CustomizationItem>.Values.Count; i++)
            {
                CharacterClothingData characterClothingData = playerDataService.PlayerData.CharacterClothingCollection.AddItem(Enum<CustomizationItem>.Values[i]);
                characterClothingData.State = CollectableState.Unlocked;
            }
            
            // Adds 10000 of each currency and already calls SetDirty itself.
            CashCashMoney();

            // Completes tutorials through the shared TutorialTweaks helper, passing this object's
            // three services.
            TutorialTweaks.CompleteTutorialInternal(tutorialService, rewardService, playerDataService);

			// Marks the profile as past its first run.
			playerDataService.PlayerData.IsFirstRun = false;
            playerDataService.SetDirty();
        }

        [TweakAction]
        private void GiveMeAlmostTheGoods()
        {
            for (int i = 0; i < Enum<TrailConfig>.Values.Count; i++)
            {
                VehicleTrailData vehicleTrailData = playerDataService.PlayerData.VehicleTrailCollection.AddItem(Enum<TrailConfig>.Values[i]);
                // Sets each count to one below GetMaxDuplicates, so a target of 10 leaves 9 owned.
                // For clothing, HasEnoughDuplicates (cost <= amount) then stays false until one
                // more duplicate arrives.
                vehicleTrailData.Duplicates.SetAmount(vehicleTrailData.GetMaxDuplicates() - 1);
            }

            for (int i = 0; i < Enum<VehicleSkin>.Values.Count; i++)
            {
                VehicleSkinData vehicleSkinData = playerDataService.PlayerData.VehicleSkinCollection.AddItem(Enum<VehicleSkin>.Values[i]);
                vehicleSkinData.Duplicates.SetAmount(vehicleSkinData.GetMaxDuplicates() - 1);
            }

            for (int i = 0; i < Enum<VehicleConfig>.Values.Count; i++)
            {
                VehicleData vehicleData = playerDataService.PlayerData.VehicleCollection.Get(Enum<VehicleConfig>.Values[i]);
                vehicleData.Duplicates.SetAmount(vehicleData.GetMaxDuplicates() - 1);
            }

            for (int i = 0; i < Enum<CustomizationItem>.Values.Count; i++)
            {
                CharacterClothingData characterClothingData = playerDataService.PlayerData.CharacterClothingCollection.AddItem(Enum<CustomizationItem>.Values[i]);
                characterClothingData.Duplicates.SetAmount(characterClothingData.GetMaxDuplicates() - 1);
            }

            // Adds the same 10000 amounts as CashCashMoney but does it directly, so SetDirty runs
            // only once, at the end.
            playerDataService.PlayerData.HardCurrency.AddAmount(10000);
            playerDataService.PlayerData.SoftCurrency.AddAmount(10000);
            
            // Looks up the tutorial service through ServiceLocator and completes only the first
            // two race tutorials, unlike GiveMeTheGoods, which uses TutorialTweaks.
            TutorialService tutorialService = ServiceLocator.Instance.GetInstance<TutorialService>(true);
            tutorialService.CompleteTutorial(TutorialId.FirstRace);
            tutorialService.CompleteTutorial(TutorialId.SecondRace);
			
			playerDataService.PlayerData.IsFirstRun = false;
            playerDataService.SetDirty();
        }

        [TweakAction]
        private void CashCashMoney()
        {
            playerDataService.PlayerData.HardCurrency.AddAmount(10000);
            playerDataService.PlayerData.SoftCurrency.AddAmount(10000);
            playerDataService.SetDirty();
        }

        [TweakAction]
        private void ResetCurrencies()
        {
            // Both currencies go back through Currency.ResetAmount.
            playerDataService.PlayerData.HardCurrency.ResetAmount();
            playerDataService.PlayerData.SoftCurrency.ResetAmount();
            playerDataService.SetDirty();
        }

        [TweakAction]
        private void ResetShop()
        {
            // Replaces ShopData with a freshly constructed object.
            playerDataService.PlayerData.ShopData = new ShopData();
            playerDataService.SetDirty();
        }

        [TweakAction]
        private void LanguageEnglish()
        {
            // Passes the same lowercase form that DEFAULT_LANGUAGE and the system-language lookup
            // use.
            playerDataService.PlayerData.ChangeLanguage("english");
            playerDataService.SetDirty();
        }

        [TweakAction]
        private void LanguageDutch()
        {
            playerDataService.PlayerData.ChangeLanguage("dutch");
            playerDataService.SetDirty();
        }

        [TweakAction]
        private void LanguageGerman()
        {
            playerDataService.PlayerData.ChangeLanguage("german");
            playerDataService.SetDirty();
        }
    }
}
