/*
 * Wraps the Google Play Games platform behind IGameActivitiesProvider. The constructor configures
 * and activates the platform once, and every later call goes through PlayGamesPlatform.Instance.
 * Login calls share one authentication path: pending per-call callbacks get the result and are
 * then cleared, while OnLoginEvent listeners hear every result. Showing the leaderboard or
 * achievements logs in first when needed and retries only if sign-in succeeds. Scores go to the
 * one leaderboard named by the configuration.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace Pelsara.Framework.GameActivities
{
    /// <summary>
    /// Provider for Google Games, uses the GooglePlayGames SDK.
    /// </summary>
    public partial class AndroidGameActivitiesProvider : IGameActivitiesProvider
    {
        /// <summary>
        /// Set once in the constructor and read by LeaderboardID.
        /// </summary>
        private GameActivitiesConfig configuration;

        public event Action<bool> OnLoginEvent;
        /// <summary>
        /// One-shot callbacks gathered by Login. OnAuthentication fires them all and then clears
        /// the list, so two Login calls made before a result both receive that one result.
        /// </summary>
        private event Action<bool> LoginCallback;
        
        public string LeaderboardID { get { return configuration.LeaderboardID; } }
        public bool IsLoggedIn { get { return PlayGamesPlatform.Instance.IsAuthenticated(); } }

        public AndroidGameActivitiesProvider(GameActivitiesConfig targetConfiguration)
        {
            this.configuration = targetConfiguration;

            PlayGamesClientConfiguration config;
            // Saved games are enabled in the client only when the configuration asks for cloud
            // saving.
            if (this.configuration.EnableCloudSaving)
            {
                config = new PlayGamesClientConfiguration.Builder()
                    .EnableSavedGames()
                    .Build();
            }
            else
            {
                config = new PlayGamesClientConfiguration.Builder()
                    .Build();
            }
            
            PlayGamesPlatform.DebugLogEnabled = Debug.isDebugBuild;
            // The instance is initialized with the built configuration before Activate is called.
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();
        }
        
        public void Login(Action<bool> targetCallback = null)
        {
            if (targetCallback != null)
            {
                LoginCallback += targetCallback;
            }
            
            PlayGamesPlatform.Instance.localUser.Authenticate(OnAuthentication);
        }

        public void ShowLeaderboard()
        {
            if (IsLoggedIn == false)
            {
                // If sign-in fails, nothing is shown and no retry is made. On success the method
                // runs again.
                Login((loggedIn) =>
                {
                    if (loggedIn)
                    {
                        ShowLeaderboard();
                    }
                });
                return;
            }
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }

        public void ShowAchievements()
        {
            if (IsLoggedIn == false)
            {
                Login((loggedIn) =>
                {
                    if (loggedIn)
                    {
                        ShowAchievements();
                    }
                });
                return;
            }
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }


        public void SubmitScore(long score)
        {
            SubmitScore(score, null);
        }

        public void SubmitScore(long score, Action<bool> callback)
        {
            PlayGamesPlatform.Instance.ReportScore(score, LeaderboardID, callback);
        }

        public void ReportAchievementProgress(string achievementID, double progress)
        {
            ReportAchievementProgress(achievementID, progress, null);
        }

        private void OnAuthentication(bool valid)
        {
            LoginCallback.Dispatch(valid);
            LoginCallback = null;
            
            OnLoginEvent.Dispatch(valid);
        }
    }
}
