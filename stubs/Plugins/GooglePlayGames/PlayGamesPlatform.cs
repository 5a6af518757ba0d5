// Stand-in for Google Play Games for Unity (GooglePlayGames): no network. Authenticate signs in one
// local player; scores and achievement progress are kept for that player only (no other scores), and
// the "UI" calls print them. Saved games: SavedGameClient.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames
{
    /// <summary>
    /// The games platform: one instance, made by InitializeInstance (or on first use).
    /// </summary>
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;

        private readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
        private readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        private PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            localUser = new PlayGamesLocalUser();
            SavedGame = new LocalSavedGameClient(this, configuration.EnableSavedGames);
        }

        /// <summary>Score and achievement reports are printed only while this is on.</summary>
        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform(default(PlayGamesClientConfiguration))); }
        }

        public PlayGamesLocalUser localUser { get; private set; }

        public ISavedGameClient SavedGame { get; private set; }

        /// <summary>
        /// Starts a fresh platform (signed out) with this configuration.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform(configuration);
        }

        public static PlayGamesPlatform Activate()
        {
            return Instance;
        }

        public bool IsAuthenticated()
        {
            return localUser.authenticated;
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("[PlayGames] Leaderboards: " + Describe(bestScores));
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("[PlayGames] Achievements: " + Describe(achievements));
        }

        /// <summary>
        /// Keeps the player's best score on the board; false when signed out.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool accepted = IsAuthenticated();
            long best;
            if (accepted && (!bestScores.TryGetValue(board, out best) || score > best))
            {
                bestScores[board] = score;
            }

            Report("score " + score + " on " + board, accepted, callback);
        }

        /// <summary>
        /// Keeps the highest progress (percent, 100 = unlocked) reported for the achievement; false
        /// when signed out.
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool accepted = IsAuthenticated();
            double kept;
            if (accepted && (!achievements.TryGetValue(achievementID, out kept) || progress > kept))
            {
                achievements[achievementID] = Math.Min(progress, 100.0);
            }

            Report("progress " + progress + " on " + achievementID, accepted, callback);
        }

        private static void Report(string what, bool accepted, Action<bool> callback)
        {
            if (DebugLogEnabled)
            {
                Debug.Log("[PlayGames] Report " + what + (accepted ? "" : ": not signed in"));
            }

            callback?.Invoke(accepted);
        }

        private static string Describe<T>(Dictionary<string, T> entries)
        {
            if (entries.Count == 0)
            {
                return "none";
            }

            return string.Join(", ", entries.Select(e => e.Key + ": " + PlayGamesLocalUser.Name + " " + e.Value));
        }
    }

    /// <summary>
    /// The one local player.
    /// </summary>
    public class PlayGamesLocalUser
    {
        internal static readonly string Name = Environment.UserName;

        internal bool authenticated;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("[PlayGames] Signed in " + Name);
            callback?.Invoke(true);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Platform options; saved games are off unless the builder turns them on.
    /// </summary>
    public struct PlayGamesClientConfiguration
    {
        public bool EnableSavedGames { get; private set; }

        public class Builder
        {
            private bool enableSavedGames;

            public Builder EnableSavedGames()
            {
                enableSavedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { EnableSavedGames = enableSavedGames };
            }
        }
    }
}
