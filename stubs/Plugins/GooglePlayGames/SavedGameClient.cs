// Stand-in for Google Play Games' saved games (GooglePlayGames.BasicApi.SavedGame): each saved game is
// one local file, <Application.persistentDataPath>/SavedGames/<filename>.json, holding its metadata and
// data. There is only one copy, so there is never a conflict to resolve.
using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success = 1,
        InternalError = -2,
        AuthenticationError = -3,
        BadInputError = -4
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime,
        UseOriginal,
        UseUnmerged
    }

    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }
        string Filename { get; }
        string Description { get; }
        TimeSpan TotalTimePlayed { get; }
        DateTime LastModifiedTimestamp { get; }
    }

    /// <summary>
    /// The metadata a commit changes; a null entry is left as it was.
    /// </summary>
    public struct SavedGameMetadataUpdate
    {
        public string UpdatedDescription { get; private set; }
        public TimeSpan? UpdatedPlayedTime { get; private set; }

        public class Builder
        {
            private SavedGameMetadataUpdate update;

            public Builder WithUpdatedDescription(string description)
            {
                update.UpdatedDescription = description;
                return this;
            }

            public Builder WithUpdatedPlayedTime(TimeSpan playedTime)
            {
                update.UpdatedPlayedTime = playedTime;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return update;
            }
        }
    }

    /// <summary>
    /// Open a saved game, then read its data or commit new data (which closes it), or delete it.
    /// </summary>
    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void Delete(ISavedGameMetadata metadata);
    }

    internal class LocalSavedGame : ISavedGameMetadata
    {
        [JsonIgnore]
        public bool IsOpen { get; set; }
        public string Filename { get; set; }
        public string Description { get; set; }
        public TimeSpan TotalTimePlayed { get; set; }
        public DateTime LastModifiedTimestamp { get; set; }
        public byte[] Data { get; set; }
    }

    internal class LocalSavedGameClient : ISavedGameClient
    {
        private readonly PlayGamesPlatform platform;
        private readonly bool enabled;

        internal LocalSavedGameClient(PlayGamesPlatform platform, bool enabled)
        {
            this.platform = platform;
            this.enabled = enabled;
        }

        /// <summary>
        /// Gives the saved game, open; a new empty one when no file exists yet.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            // The source and resolutionStrategy arguments are ignored here, unlike the plug-in,
            // which uses them to choose between cached and network data and to settle conflicts
            // between copies; here the saved game always comes from the local file alone.
            if (!enabled)
            {
                Debug.LogError("[PlayGames] Saved games are not enabled in the client configuration");
                callback(SavedGameRequestStatus.InternalError, null);
                return;
            }

            if (!platform.IsAuthenticated())
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }

            string path = PathOf(filename);
            LocalSavedGame game = File.Exists(path)
                ? JsonConvert.DeserializeObject<LocalSavedGame>(File.ReadAllText(path))
                : new LocalSavedGame { Filename = filename, Data = new byte[0] };
            game.IsOpen = true;
            callback(SavedGameRequestStatus.Success, game);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            LocalSavedGame game = metadata as LocalSavedGame;
            if (game == null || !game.IsOpen)
            {
                completedCallback(SavedGameRequestStatus.BadInputError, null);
                return;
            }

            completedCallback(SavedGameRequestStatus.Success, game.Data);
        }

        /// <summary>
        /// Writes the data and the updated metadata to the file and closes the saved game.
        /// </summary>
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            LocalSavedGame game = metadata as LocalSavedGame;
            if (game == null || !game.IsOpen)
            {
                callback(SavedGameRequestStatus.BadInputError, null);
                return;
            }

            game.IsOpen = false;
            game.Description = updateForMetadata.UpdatedDescription ?? game.Description;
            game.TotalTimePlayed = updateForMetadata.UpdatedPlayedTime ?? game.TotalTimePlayed;
            game.LastModifiedTimestamp = DateTime.Now;
            game.Data = updatedBinaryData;

            string path = PathOf(game.Filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(game));
            callback(SavedGameRequestStatus.Success, game);
        }

        public void Delete(ISavedGameMetadata metadata)
        {
            File.Delete(PathOf(metadata.Filename));
        }

        private static string PathOf(string filename)
        {
            return Path.Combine(Application.persistentDataPath, "SavedGames", filename + ".json");
        }
    }
}
