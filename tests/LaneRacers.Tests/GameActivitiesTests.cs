using System;
using System.Collections.Generic;
using System.IO;
using Pelsara.Framework.GameActivities;
using Start;
using UnityEngine;
using Xunit;

namespace LaneRacers.Tests
{
    /// <summary>
    /// The scene's game activities service (LaneRacersGameActivitiesService, from Scene/GameActivitiesService)
    /// signs the player in to Google Play on start; its leaderboard and achievements are shown from the tweak panel.
    /// </summary>
    public class GameActivitiesTests : IDisposable
    {
        private readonly List<string> log = new List<string>();
        private readonly DataFolder data;

        public GameActivitiesTests()
        {
            Engine.Reset();
            Application.logMessageReceived += OnLog;
            data = DataFolder.Game();
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            data.Dispose();
        }

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            log.Add(condition);
        }

        [Fact]
        public void ThePlayerIsSignedInOnStartAndTheTweakPanelShowsLeaderboardAndAchievements()
        {
            GameRun.Load();
            Assert.True(GameRun.Get<GameActivitiesService>().Provider.IsLoggedIn);

            new InputLoop().Execute("tp");
            Runner.ClickGUI("GameActivities");
            Runner.ClickGUI("ShowLeaderboard");
            Runner.ClickGUI("ShowAchievements");
            Assert.Contains("[PlayGames] Leaderboards: none", log);
            Assert.Contains("[PlayGames] Achievements: none", log);
        }

        /// <summary>
        /// Signed out (a provider starts the platform afresh), showing a screen signs in first and then shows it.
        /// </summary>
        [Fact]
        public void ShowingAScreenSignedOutSignsInFirst()
        {
            IGameActivitiesProvider provider = new AndroidGameActivitiesProvider(new GameActivitiesConfig { RuntimePlatform = RuntimePlatform.Android });
            Assert.False(provider.IsLoggedIn);

            provider.ShowAchievements();
            Assert.True(provider.IsLoggedIn);
            int signedIn = log.FindIndex(line => line.StartsWith("[PlayGames] Signed in"));
            Assert.True(signedIn >= 0);
            Assert.Equal("[PlayGames] Achievements: none", log[signedIn + 1]);
        }
    }
}
