/*
 * Persists player data in PlayerPrefs. Load reads the string under the main key and falls back to
 * Reset, which builds a fresh profile, when the key is missing or LoadData reports failure.
 * WriteSaveData stores the version number and GetSaveData's string, and SaveSlot and LoadSlot keep
 * extra copies under numbered keys.
 */
using Pelsara.LaneRacers.Tweaking;
using UnityEngine;
using Pelsara.Framework.TweakPanel;


namespace Pelsara.LaneRacers.PlayerSaveData
{
    public class LocalPlayerDataService : BasePlayerDataService
    {
        const string EDITOR_VERSION_KEY = "playerSaveDataVersion";
        const int EDITOR_VERSION_NR = 5;
        const string PlayerDataPrefsKey = "PlayerDataKey";
     
        
        public LocalPlayerDataService() 
        {
        }

        public override void Load()
        {
            // Only a successful load reaches the language step and base.Load; both failure
            // branches return right after Reset.
            if (PlayerPrefs.HasKey(PlayerDataPrefsKey) && EditorVersionUpToDate())
            {
                string jsonString = PlayerPrefs.GetString(PlayerDataPrefsKey);

                bool loaded;
                LoadData(jsonString, out loaded);
                if (!loaded)
                {
                    Reset();
                    return;
                }
            }
            else
            {
                Reset();
                return;
            }

            // Applies the loaded UserLanguage to the localization system through ChangeLanguage.
            PlayerData.ChangeLanguage(PlayerData.UserLanguage);
            base.Load();
        }
        

        private bool EditorVersionUpToDate()
        {
            return true;
        }

        protected override void WriteSaveData()
        {
            PlayerPrefs.SetInt(EDITOR_VERSION_KEY, EDITOR_VERSION_NR);

            string jsonString = GetSaveData();
            PlayerPrefs.SetString(PlayerDataPrefsKey, jsonString);
        }

        public override void Reset()
        {
            PlayerData = new PlayerData();
            // SetupInitialData runs here for new profiles, filling the spin tokens, the device id,
            // the system language and the opponents. SetDirty then marks the fresh data for
            // writing.
            PlayerData.SetupInitialData();
            SetDirty();
            base.Reset();
        }

        public void SaveSlot(int index)
        {
            string jsonString = GetSaveData();
            PlayerPrefs.SetString(GetStorageKey(index), jsonString);
        }

        private string GetStorageKey(int index)
        {
            // Index 2 gives the key "PlayerDataKey_storage.2", kept apart from the main save key.
            return string.Format("{0}_storage.{1}", PlayerDataPrefsKey, index);
        }

        public void LoadSlot(int index)
        {
            string key = GetStorageKey(index);
            // A missing key or a failed LoadData returns without calling base.Load.
            if (!PlayerPrefs.HasKey(key))
            {
                return;
            }

            string jsonString = PlayerPrefs.GetString(key);
            bool loaded;
            LoadData(jsonString, out loaded);
            if (!loaded)
            {
                return;
            }

            base.Load();
        }
    }
}
