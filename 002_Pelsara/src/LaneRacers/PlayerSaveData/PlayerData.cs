/*
 * Holds the whole saved player profile: currencies, vehicle and character collections, challenge,
 * cup, shop and tutorial progress, settings and session timers. The constructor creates default
 * objects for most fields, and SetupInitialData then adds values that depend on the device and on
 * services, for a fresh profile. Language changes go through ChangeLanguage, which both stores the
 * choice and applies it to Localization. Helper methods answer purchase and upgrade questions from
 * the stored amounts.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.Localizations;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.Challenges;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.Social;
using Pelsara.LaneRacers.PlayerSaveData.SaveData;
using Pelsara.Metagame;
using Pelsara.Framework.Enums;
using Pelsara.Framework.Social.Facebook;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.UI.PlayerLabels;
using Pelsara.Implementation;

namespace Pelsara.LaneRacers.PlayerSaveData
{
    [Serializable]
    public class PlayerData
    {
		public bool IsFirstRun;

        public Preferences Preferences;

        public string UserName;

        public Locale UserLocale;

        public string UserId;

        public FacebookUser FacebookUser;
        
        /// <summary>
        /// Fallback language name, used whenever the system language is not among the localization
        /// options.
        /// </summary>
        private const string DEFAULT_LANGUAGE = "english";
        
        public string UserLanguage;

        /// <summary>
        /// Private with SerializeField and exposed read-only through PlayerXp and PlayerLevel.
        /// Callers change the amounts on these Currency objects rather than replacing the objects.
        /// </summary>
        [SerializeField]
        private Currency playerXp;

        [SerializeField]
        private Currency playerLevel;

        public Currency SoftCurrency;

        public Currency HardCurrency;

        public Currency SpinTokens;

        public long LastTokenAllocatedDateTimeMillis;

        public VehicleDataCollection VehicleCollection;

        public VehicleSkinCollection VehicleSkinCollection;

        public VehicleTrailCollection VehicleTrailCollection;

        public VehicleConfig CurrentSelectedVehicle;

        public CharacterConfig SelectedCharacter;

        public CharacterClothingCollection CharacterClothingCollection;

        public CharacterDataCollection CharacterCollection;

        public DailyChallengesData DailyChallengesData;

        public CupData CupData;

        public Currency VehicleCustomizationTokens;

        public Currency CharacterCustomizationTokens;

        public OpponentDataCollection OpponentCollection;

        public int WinStreak;

        public int Difficulty;

        public int CompletedRaces;

        /// <summary>
        /// Holds the product ids recorded by SetProductPurchased; as a set, it holds each id once.
        /// </summary>
        private HashSet<String> productsPurchased = new HashSet<string>();

        public DateTime LastDailyEventSubmissionTime;
        public DateTime SessionStartEventSubmissionTime;
        public DateTime SessionEndEventSubmissionTime;

        public TimeSpan TotalPlayedTime = new TimeSpan();
        public DateTime LastActivity = new DateTime();

        /// <summary>
        /// A list of all tutorials that have been completed by the user
        /// </summary>
        public List<TutorialId> CompletedTutorials;

        /// <summary>
        /// Date that the game was installed in FileTime format (http://msdn.microsoft.com/en-us/dd406449)
        /// </summary>
        public long InstallDate;

        public ShopData ShopData;

        public int Age;

        // ********************
        // Methods
        // ********************
        public PlayerData()
        {
			Preferences = new Preferences();

            // Defaults the display name to the device name that Unity reports.
            UserName = SystemInfo.deviceName;
            UserLocale = Locale.Uk;
            UserLanguage = DEFAULT_LANGUAGE;
            playerXp = new Currency();
            playerLevel = new Currency();
            SoftCurrency = new Currency();
            HardCurrency = new Currency();
            SpinTokens = new Currency();
            VehicleCollection = new VehicleDataCollection();
            VehicleSkinCollection = new VehicleSkinCollection();
            VehicleTrailCollection = new VehicleTrailCollection();
            // Casts the enum value list to VehicleConfigs to read its StartVehicle, which becomes
            // the vehicle selected on a new profile.
            VehicleConfigs values = (VehicleConfigs)Enum<VehicleConfig>.Values;
            CurrentSelectedVehicle = values.StartVehicle;
            
            SelectedCharacter = CharacterConfig.Daniel;
            // Building this collection already unlocks every character's default outfit items.
            CharacterClothingCollection = new CharacterClothingCollection();
            
            CharacterCollection = new CharacterDataCollection();
            
            DailyChallengesData = new DailyChallengesData();

            // Left null, so any code that reads CupData on a new profile must handle null.
            CupData = null;

            VehicleCustomizationTokens = new Currency();

			CharacterCustomizationTokens = new Currency();

            InstallDate = DateTime.Now.ToFileTime();
			IsFirstRun = true;
            TotalPlayedTime = new System.TimeSpan();
            // Starts the activity clock at construction, so the first UpdateActivityTimers call
            // counts time from this point.
            LastActivity = System.DateTime.Now;
            LastDailyEventSubmissionTime = new DateTime();
            SessionStartEventSubmissionTime = new DateTime();
            SessionEndEventSubmissionTime = new DateTime();

            CompletedTutorials = new List<TutorialId>();
            
            productsPurchased = new HashSet<string>();

            OpponentCollection = new OpponentDataCollection();
            ShopData = new ShopData();
        }

        public void SetupInitialData()
        {
            // A fresh profile starts with the full spin token allowance,
            // SpinTokenService.TOKEN_MAX_AMOUNT.
            SpinTokens.SetAmount(Pelsara.Metagame.SpinTokenService.TOKEN_MAX_AMOUNT);
            UserId = Identifiers.DeviceUniqueIdentifier;
            SetDefaultLanguageToSystemLanguage();

            OpponentCollection.Initialize();
        }

        private void SetDefaultLanguageToSystemLanguage()
        {
            // Lowercases Unity's SystemLanguage name, so SystemLanguage.Dutch becomes "dutch", the
            // same form as DEFAULT_LANGUAGE.
            string systemLanguageString = Application.systemLanguage.ToString().ToLower();
            
            //Set Default Language
            string defaultLanguage = DEFAULT_LANGUAGE;
            // A name that is not in the language options falls back to DEFAULT_LANGUAGE.
            if (LocalizationData.Instance.GetLanguageOptions().Contains(systemLanguageString))
            {
                Debug.LogFormat("System language = {0}, setting it as default", systemLanguageString);
                defaultLanguage = systemLanguageString;
            }
            else
            {
                Debug.LogFormat("System language = {0}, setting it to default value: {1} instead", systemLanguageString, DEFAULT_LANGUAGE);
            }
            
            ChangeLanguage(defaultLanguage);
        }
        
        /// <summary>
        /// Stores the choice and applies it at once through Localization.ChangeLanguage. Load and
        /// the tweak actions both set the language through this method.
        /// </summary>
        public void ChangeLanguage(string language)
        {
            UserLanguage = language;
            Localization.ChangeLanguage(UserLanguage, true);
        }

        public void UpdateLocalization()
        {
            // Reapplies the stored language without changing it.
            ChangeLanguage(UserLanguage);
        }

        public Currency PlayerXp { get{return playerXp;}}
        
        public Currency PlayerLevel { get{return playerLevel;}}

        public void SetProductPurchased(string productId)
        {
            // Adding an id that is already present leaves the set unchanged.
            if (!productsPurchased.Contains(productId))
            {
                productsPurchased.Add(productId);
            }
        }

        public bool IsProductPurchased(string productId)
        {
            return productsPurchased.Contains(productId);
        }
        


        /// <summary>
        /// Both costs come from the vehicle's rarity at its current level, and the soft currency
        /// and the owned duplicates must each be at least their cost, so equal amounts pass.
        /// Example: a gold cost of 500 with 500 soft currency passes; with 499 the method returns
        /// false before it checks duplicates.
        /// </summary>
        public bool CanUpgradeVehicle(VehicleConfig config)
        {
            VehicleData data = VehicleCollection.Get(config);

            int goldCost = config.Rarity.GetVehicleCurrencyCost(data.VehicleLevel);

            if (goldCost > SoftCurrency.Amount)
            {
                return false;
            }

            int duplicateCost = config.Rarity.GetVehicleDuplicateCost(data.VehicleLevel);

            if (duplicateCost > data.Duplicates.Amount)
            {
                return false;
            }

            return true;
        }

        public void UpdateActivityTimers()
        {
            // Adds the local-clock time since LastActivity, so 10:00 to 10:05 adds five minutes. A
            // clock set backwards gives a negative span.
            TimeSpan timeDifference = DateTime.Now - LastActivity;
            TotalPlayedTime += timeDifference;
            // Moves LastActivity to now so that the next call does not count the same span again.
            LastActivity = DateTime.Now;
        }
        
        public override string ToString()
        {
            // Short summary of the name, the soft currency and two collections, for logging.
            string data =
                "PlayerData" +
                " - " + UserName +
                " # " + SoftCurrency.Amount +
                " # " + VehicleCollection +
                " # " + CharacterCollection;

            return data;
        }
    }
}
