/*
 * Runs Google Play saved-game operations for the save and reports the outcome of each retrieve or
 * store through its event. Every operation first passes CheckReady, which checks that a game
 * activities service exists and is signed in and that no conflicting request is in flight. It then
 * opens the same saved game with automatic conflict resolution before reading, committing or
 * deleting. The busy flags and the cloud-checked and overwrite flags are shared across the
 * asynchronous callbacks. They enforce the order RetrieveData, then
 * ToggleAllowDataOverwriting(true), then StoreData.
 */
using System;
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.GameActivities;

namespace Pelsara.Framework.CloudSaving
{
    /// <summary>
    /// Provider for Google Games: keeps the save in one saved game of the signed-in player. The
    /// platform is started (with saved games on) and signed in by the game activities service. The
    /// cloud copy must be read, and overwriting allowed, before a store replaces it, so a cloud save
    /// is never overwritten unseen.
    /// </summary>
    public class AndroidCloudSavingProvider : ICloudSavingProvider
    {
        /// <summary>
        /// Name of the single saved game used by retrieve, store and clear alike.
        /// </summary>
        private const string SavedGameName = "PlayerData";

        private ServiceReference<GameActivitiesService> gameActivitiesService;
        /// <summary>
        /// Set before the open request and cleared only in EndRetrieve, so a second call while one
        /// is in flight gets BusyGetingData instead of a parallel request.
        /// </summary>
        private bool isRetrieving;
        private bool isStoring;
        /// <summary>
        /// Becomes true only after a successful read, including one that found no data. Nothing
        /// here resets it, so ClearData does not force a new read before storing.
        /// </summary>
        private bool hasCheckedCloudData;
        private bool allowOverwrite;

        public event Action<CloudOperationResult> OnRetrieveDataEvent;

        public event Action<CloudOperationResult> OnStoreDataEvent;

        /// <summary>
        /// The JSON last read from or written to the cloud; null when the cloud holds none.
        /// </summary>
        public string CachedData { get; private set; }

        private static ISavedGameClient SavedGame
        {
            get { return PlayGamesPlatform.Instance.SavedGame; }
        }

        public void RetrieveData()
        {
            // Checks run in order: missing service, then signed out, then busy.
            CloudOperationResult notReady = CheckReady(isRetrieving, CloudOperationResult.BusyGetingData);
            if (notReady != CloudOperationResult.None)
            {
                OnRetrieveDataEvent?.Invoke(notReady);
                return;
            }

            isRetrieving = true;
            // Conflicting copies are settled by keeping the one with the longest played time.
            SavedGame.OpenWithAutomaticConflictResolution(SavedGameName, DataSource.ReadNetworkOnly, ConflictResolutionStrategy.UseLongestPlaytime, (status, metadata) =>
            {
                if (status != SavedGameRequestStatus.Success)
                {
                    EndRetrieve(CloudOperationResult.RequestStatusFailed);
                    return;
                }

                SavedGame.ReadBinaryData(metadata, (readStatus, data) =>
                {
                    if (readStatus != SavedGameRequestStatus.Success)
                    {
                        EndRetrieve(CloudOperationResult.RequestBinaryDataFailed);
                        return;
                    }

                    hasCheckedCloudData = true;
                    // A null or zero-length read counts as no cloud data. CachedData becomes null
                    // and the result is NoExistingCloudData, which still unlocks storing.
                    CachedData = data == null || data.Length == 0 ? null : Encoding.UTF8.GetString(data);
                    EndRetrieve(CachedData == null ? CloudOperationResult.NoExistingCloudData : CloudOperationResult.Success);
                });
            });
        }

        /// <summary>
        /// Refused with NeedCheckCloudDataFirst until RetrieveData has read the cloud, and with
        /// NotAllowedToOverwrite until ToggleAllowDataOverwriting(true).
        /// </summary>
        public void StoreData(string saveDataJson, TimeSpan totalPlayedTime)
        {
            // Local checks come before CheckReady. Example: a player who is signed out and has
            // never retrieved gets NeedCheckCloudDataFirst, not NotAuthenticated.
            CloudOperationResult notReady = !hasCheckedCloudData ? CloudOperationResult.NeedCheckCloudDataFirst
                : !allowOverwrite ? CloudOperationResult.NotAllowedToOverwrite
                : CheckReady(isStoring, CloudOperationResult.BusySendingData);
            if (notReady != CloudOperationResult.None)
            {
                OnStoreDataEvent?.Invoke(notReady);
                return;
            }

            isStoring = true;
            SavedGame.OpenWithAutomaticConflictResolution(SavedGameName, DataSource.ReadNetworkOnly, ConflictResolutionStrategy.UseLongestPlaytime, (status, metadata) =>
            {
                if (status != SavedGameRequestStatus.Success)
                {
                    EndStore(CloudOperationResult.RequestStatusFailed);
                    return;
                }

                // The played time written here is what UseLongestPlaytime compares when later
                // opens meet a conflict.
                SavedGameMetadataUpdate update = new SavedGameMetadataUpdate.Builder()
                    .WithUpdatedPlayedTime(totalPlayedTime)
                    .Build();
                SavedGame.CommitUpdate(metadata, update, Encoding.UTF8.GetBytes(saveDataJson), (commitStatus, committed) =>
                {
                    if (commitStatus != SavedGameRequestStatus.Success)
                    {
                        EndStore(CloudOperationResult.CommitFailed);
                        return;
                    }

                    // The cache changes only after a successful commit, so a failed store leaves
                    // the last known cloud copy in place.
                    CachedData = saveDataJson;
                    EndStore(CloudOperationResult.Success);
                });
            });
        }

        /// <summary>
        /// Deletes the cloud copy; does nothing while signed out or busy.
        /// </summary>
        public void ClearData()
        {
            // Refuses while either a retrieve or a store runs. No event is raised and nothing
            // reports the refusal.
            if (CheckReady(isRetrieving || isStoring, CloudOperationResult.BusySendingData) != CloudOperationResult.None)
            {
                return;
            }

            SavedGame.OpenWithAutomaticConflictResolution(SavedGameName, DataSource.ReadNetworkOnly, ConflictResolutionStrategy.UseLongestPlaytime, (status, metadata) =>
            {
                if (status == SavedGameRequestStatus.Success)
                {
                    // The delete is fire-and-forget. CachedData is cleared without waiting for its
                    // result, and the overwrite and checked flags stay as they were.
                    SavedGame.Delete(metadata);
                    CachedData = null;
                }
            });
        }

        public void ToggleAllowDataOverwriting(bool allowOverwrite)
        {
            this.allowOverwrite = allowOverwrite;
        }

        /// <summary>
        /// Returns None when the operation may start, otherwise the first reason it may not.
        /// </summary>
        private CloudOperationResult CheckReady(bool busy, CloudOperationResult busyResult)
        {
            GameActivitiesService activities = gameActivitiesService.Reference;
            if (activities == null)
            {
                return CloudOperationResult.NoGameActivitiesService;
            }

            if (!activities.Provider.IsLoggedIn)
            {
                return CloudOperationResult.NotAuthenticated;
            }

            return busy ? busyResult : CloudOperationResult.None;
        }

        private void EndRetrieve(CloudOperationResult result)
        {
            // The flag is cleared before the event fires, so a handler can start the next request
            // straight away.
            isRetrieving = false;
            OnRetrieveDataEvent?.Invoke(result);
        }

        private void EndStore(CloudOperationResult result)
        {
            // The flag is cleared before raising the event for the same reason: a handler may
            // retry the store at once.
            isStoring = false;
            OnStoreDataEvent?.Invoke(result);
        }
    }
}
