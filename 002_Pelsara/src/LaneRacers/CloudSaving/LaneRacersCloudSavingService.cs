/*
 * Keeps player save data in sync with a cloud provider. Each PlayerDataSavedEvent serializes the
 * current player data to JSON and stores it along with its total played time. When the menu window
 * gains focus, the service asks the provider for cloud data, first waiting for a game-activities
 * login if none is active. A successful retrieve is parsed, and if the cloud copy has more played
 * time than the local copy, a restore window opens once the menu is shown. Missing cloud data,
 * unreadable cloud data, or a cloud copy with no more played time turns on data overwriting in the
 * provider.
 */
using Pelsara.Framework.CloudSaving;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.External;
using Pelsara.Framework.GameActivities;
using Pelsara.Framework.Routines;
using Pelsara.Framework.TweakPanel;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.UI;
using Pelsara.LaneRacers.UI.CloudRestoring;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.CloudSaving
{
    [TweakableClass("Cloud")]
    public class LaneRacersCloudSavingService : CloudSavingService
    {
        [Inject]
        private BasePlayerDataService playerDataService;
        [Inject]
        private IWindowService windowService;
        [Inject]
        private IEventTracker dispatcher;
        [Inject]
        private GameActivitiesService gameActivitiesService;

        /// <summary>
        /// Handle of the pending restore prompt; StartRestoreProcess stops any earlier one before
        /// starting another, so at most one prompt waits at a time.
        /// </summary>
        private Routine showRestoreOptionRoutine;

        /// <summary>
        /// Read-only tweak-panel view that returns default(DateTime) while no player data is
        /// loaded, instead of dereferencing null.
        /// </summary>
        [TweakableField(TweakFlag.ReadOnly)]
        private DateTime localLastActivityTime
        {
            get
            {
                if (playerDataService.PlayerData == null)
                {
                    return default(DateTime);
                }
                else
                {
                    return playerDataService.PlayerData.LastActivity;
                }
            }
        }
        /// <summary>
        /// Same guard as above: returns a zero TimeSpan until player data exists.
        /// </summary>
        [TweakableField(TweakFlag.ReadOnly)]
        private TimeSpan localTotalPlayedTime
        {
            get
            {
                if (playerDataService.PlayerData == null)
                {
                    return default(TimeSpan);
                }
                else
                {
                    return playerDataService.PlayerData.TotalPlayedTime;
                }
            }
        }

        /// <summary>
        /// base.Awake runs first and injection comes before any subscription, because every handler
        /// below is reached through injected fields.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            ServiceInjector.InjectInto(this);

            windowService.OnFocusWindowChangedEvent    += OnFocusWindowChanged;
            
            dispatcher.Listen<PlayerDataSavedEvent>    (OnPlayerDataSaved);
            Provider.OnRetrieveDataEvent               += OnDataRetrieveEvent;
            Provider.OnStoreDataEvent                  += OnStoreDataEvent;

            // Exposes the provider's own tweakable fields in the tweak panel.
            ServiceReference<ITweakPanelService> tweakPanel = new ServiceReference<ITweakPanelService>();
            tweakPanel.Reference.RegisterTweakableObject(Provider);
        }

        /// <summary>
        /// Success goes on to parsing. NoExistingCloudData enables overwriting. Any other failure
        /// only logs and leaves the overwrite setting unchanged.
        /// </summary>
        private void OnDataRetrieveEvent(CloudOperationResult result)
        {
            if (result == CloudOperationResult.Success)
            {
                Debug.Log("CLOUD SAVING :: Retrieve Success");
                LoadCloudData();
            }
            else 
            {
                if (result == CloudOperationResult.NoExistingCloudData)
                {
                    Provider.ToggleAllowDataOverwriting(true);
                }

                Debug.LogError("CLOUD SAVING :: Retrieve Failed -> " + result);
            }
        }

        /// <summary>
        /// Parses the provider's cached text into a fresh PlayerData; a parse failure is treated
        /// like having no usable cloud data and enables overwriting.
        /// </summary>
        private void LoadCloudData()
        {
            PlayerData dataFromCloud = null;
            bool result = JsonWrapper.FromJson(Provider.CachedData, ref dataFromCloud);

            if (result)
            {
                StartRestoreProcess(dataFromCloud);
            }
            else
            {
                Provider.ToggleAllowDataOverwriting(true);
            }
        }

        /// <summary>
        /// Outcome of StoreData is only logged; nothing is retried here.
        /// </summary>
        private void OnStoreDataEvent(CloudOperationResult result)
        {
            if (result == CloudOperationResult.Success)
            {
                Debug.Log("CLOUD SAVING :: Send Success");
            }
            else
            {
                Debug.LogError("CLOUD SAVING :: Send Failed -> " + result);
            }
        }

        /// <summary>
        /// Releases every dispatcher listener this object registered and detaches from login and
        /// provider events.
        /// </summary>
        private void OnDestroy()
        {
            dispatcher.ReleaseAll(this);

            gameActivitiesService.Provider.OnLoginEvent -= OnGameActivitiesLogin;

            Provider.OnRetrieveDataEvent                -= OnDataRetrieveEvent;
            Provider.OnStoreDataEvent                   -= OnStoreDataEvent;
        }

        private void OnPlayerDataSaved(PlayerDataSavedEvent obj)
        {
            SaveGame();
        }

        /// <summary>
        /// Timers are updated before serializing, so that any timer change is part of both the
        /// stored JSON and the played time passed to StoreData.
        /// </summary>
        [TweakAction]
        private void SaveGame()
        {
            UpdatePlayerActivityTimers();
            string json = JsonWrapper.ToJson(playerDataService.PlayerData, true);
            StoreData(json, playerDataService.PlayerData.TotalPlayedTime);
        }

        /// <summary>
        /// The comparison is strict: with 5h in the cloud and 3h locally the prompt is shown, but
        /// with equal times overwriting is enabled instead.
        /// </summary>
        private void StartRestoreProcess(PlayerData dataFromCloud)
        {
            if (dataFromCloud.TotalPlayedTime > playerDataService.PlayerData.TotalPlayedTime)
            {
                if (showRestoreOptionRoutine != null)
                {
                    showRestoreOptionRoutine.Stop();
                    showRestoreOptionRoutine = null;
                }
                showRestoreOptionRoutine = Routine.Start(RestoreOptionEnumerator(dataFromCloud), this);
            }
            else 
            {
                Provider.ToggleAllowDataOverwriting(true);
            }
        }

        /// <summary>
        /// Waits until the menu window is shown so the restore window opens on top of it.
        /// </summary>
        private IEnumerator RestoreOptionEnumerator(PlayerData dataFromCloud)
        {
            IWindow menuWindow = WindowID.MenuWindow.GetWindow();
            yield return menuWindow.WaitForShown();

            CloudRestoringWindow.Show(dataFromCloud);
        }

        private void UpdatePlayerActivityTimers()
        {
            playerDataService.PlayerData.UpdateActivityTimers();
        }

        /// <summary>
        /// Timers are updated on every focus change, including when the new window is null.
        /// </summary>
        private void OnFocusWindowChanged(IWindow previousWindow, IWindow currentWindow)
        {
            UpdatePlayerActivityTimers();

            if (currentWindow == null)
            {
                return;
            }

            if (currentWindow.ID == WindowID.MenuWindow)
            {
                CheckForCloudData();
            }
        }

        /// <summary>
        /// Removing the handler before adding it leaves exactly one login subscription, however
        /// many times the menu regains focus.
        /// </summary>
        [TweakAction]
        private void CheckForCloudData()
        {
            // If the gameactivities (google play, ios game center) is logged in, then simply get the data,
            // Otherwise, we should listen for the gameactivites login and then get the data
            if (gameActivitiesService.Provider.IsLoggedIn)
            {
                Provider.RetrieveData();
            }
            else 
            {
                gameActivitiesService.Provider.OnLoginEvent -= OnGameActivitiesLogin;
                gameActivitiesService.Provider.OnLoginEvent += OnGameActivitiesLogin;
            }
        }

        /// <summary>
        /// A failed login keeps the handler attached, so a later successful login still triggers
        /// the check; after a successful login it detaches.
        /// </summary>
        private void OnGameActivitiesLogin(bool success)
        {
            if (success)
            {
                CheckForCloudData();
                gameActivitiesService.Provider.OnLoginEvent -= OnGameActivitiesLogin;
            }
        }

        /// <summary>
        /// Refreshes activity timers whenever the app pauses or resumes.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            UpdatePlayerActivityTimers();
        }
    }
}
