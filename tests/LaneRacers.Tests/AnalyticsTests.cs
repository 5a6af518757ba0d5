using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Newtonsoft.Json.Linq;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Tutorials;
using Seltalio.Common.Backend;
using Seltalio.Common.HTTP;
using Servers;
using UnityEngine;
using Xunit;

namespace LaneRacers.Tests
{
    /// <summary>
    /// The game scene's Seltalio analytics provider sets up the process-wide EventLogger, which posts to the host
    /// the code names unless SELTALIO_SERVER says otherwise: for the whole test run it names a local server stand-in
    /// on 127.0.0.1 (a test may name its own).
    /// </summary>
    internal static class LocalAnalyticsServer
    {
        private static LocalServer server;

        [ModuleInitializer]
        internal static void Start()
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(WebClient.SERVER_VARIABLE)))
            {
                server = new LocalServer();
                server.Start(0);
                Environment.SetEnvironmentVariable(WebClient.SERVER_VARIABLE, server.baseUrl);
            }
        }
    }

    /// <summary>
    /// The scene's LaneRacersAnalyticsService turns game events into analytics events for its providers,
    /// Flurry (the stand-in prints them) and Seltalio (EventLogger posts them to the local server stand-in).
    /// </summary>
    public class AnalyticsTests : IDisposable
    {
        private const string EndedCups = "{ '$type': 'Pelsara.LaneRacers.Sheets.CupsSheet', 'records': [ { 'iD': 'Enums/efc3c68b734e06849ab5e417a5259019'," +
            " 'name': 'Cup One', 'startDate': { 'value': '2018-01-01T00:00:00' }, 'endDate': { 'value': '2018-12-31T23:59:59' }," +
            " 'cupConfig': 'Enums/0a57d4b928f51474fb99ccc143ca2380' } ] }";

        private readonly LocalServer server = new LocalServer();
        private readonly string previousServer = Environment.GetEnvironmentVariable(WebClient.SERVER_VARIABLE);
        private readonly List<string> log = new List<string>();
        private readonly DateTimeOffset started = DateTimeOffset.UtcNow;
        private readonly DataFolder data;

        public AnalyticsTests()
        {
            Engine.Reset();
            server.Start(0);
            Environment.SetEnvironmentVariable(WebClient.SERVER_VARIABLE, server.baseUrl);
            Application.logMessageReceived += OnLog;
            data = DataFolder.Game();
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            Environment.SetEnvironmentVariable(WebClient.SERVER_VARIABLE, previousServer);
            server.Stop();
            data.Dispose();
        }

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            log.Add(condition);
        }

        private string[] Flurry(string eventName)
        {
            return log.Where(line => line.StartsWith("[Flurry] Event " + eventName)).ToArray();
        }

        /// <summary>
        /// The events of that name the server got that were logged during this test.
        /// </summary>
        private JToken[] Seltalio(string eventName)
        {
            return server.received.SelectMany(body => JObject.Parse(body)["events"])
                .Where(e => (string)e["name"] == eventName && e["timeStamp"].ToObject<DateTimeOffset>() >= started).ToArray();
        }

        /// <summary>
        /// Steps frames until the logger has sent what it holds; replies come on other threads, so real time passes.
        /// </summary>
        private static void SendLog(Func<bool> sent)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!(sent() && !EventLogger.instance.isSending) && clock.ElapsedMilliseconds < 5000)
            {
                Runner.Step();
                Thread.Sleep(5);
            }
        }

        /// <summary>
        /// A player on a cup (later runs of the game make one on reaching the menu) leaves the game and comes back.
        /// </summary>
        private void PauseAndResumeOnACup()
        {
            GameRun.Get<CupsService>().CreateNewCup();
            Runner.Pause();
            Runner.Resume();
        }

        [Fact]
        public void GameEventsGoToFlurryAndToTheSeltalioServer()
        {
            GameRun.Load();
            Assert.Single(Flurry("Currently Active Character {CharacterID="));

            GameRun.Get<TutorialService>().CompleteTutorial(TutorialId.FirstRace);
            Assert.Single(Flurry("CompletedTutorial {Level=FirstRace}"));

            PauseAndResumeOnACup();
            Runner.Pause();
            SendLog(() => Seltalio("SessionEventEnd").Length > 0);
            Assert.Equal("0", (string)Assert.Single(Seltalio("SessionEventEnd"))["stats"]["WheelSpins"]);
            Assert.Single(Seltalio("SessionEventStart"));
        }

        [Fact]
        public void EachProviderGetsOnlyItsEventsAndDailyReportsGoOnceADay()
        {
            GameRun.Load();
            PauseAndResumeOnACup();
            SendLog(() => Seltalio("SessionEventStart").Length > 0);
            Assert.Empty(Flurry("SessionEventStart"));
            Assert.Empty(Seltalio("Currently Active Character"));
            Assert.Single(Flurry("Currently Active Vehicle"));

            Runner.Quit();
            Runner.Reset();
            log.Clear();
            GameRun.Load();
            Assert.Empty(Flurry("Currently Active Character"));
        }

        [Fact]
        public void AFinishedCupIsReportedOnce()
        {
            GameRun.Load();
            PlayerData player = GameRun.Get<BasePlayerDataService>().PlayerData;
            player.IsFirstRun = false;
            player.CompletedTutorials.AddRange(new[] { TutorialId.FirstRace, TutorialId.SecondRace });
            GameRun.Get<BasePlayerDataService>().SetDirty();
            Runner.Quit();
            Runner.Reset();
            GameRun.Load();
            Runner.Quit();
            Runner.Reset();

            using (DataFolder.Game("CupsSheet", EndedCups))
            {
                GameRun.Load();
                Assert.Single(Flurry("CompletedCup"));
            }
        }

        /// <summary>
        /// Each window that UIAnalyticsEvent.ParametersID names sends its screen event when it is shown.
        /// </summary>
        [Fact]
        public void ShowingAWindowSendsItsScreenEvent()
        {
            Session.LoadLaterRun();
            Runner.Step();
            Assert.Single(Flurry("UI_Screen_MenuWindow"));
            Assert.Single(Flurry("UI_Screen_CupStartWindowPopup"));
            Assert.Empty(Flurry("UI_Screen_CupWindow"));

            Assert.True(Runner.Tap("CupButton"));
            Runner.Step();
            Assert.Single(Flurry("UI_Screen_CupWindow"));
        }

        [Fact]
        public void ASessionStartsAtMostOnceInTenSecondsAndEndsOnce()
        {
            GameRun.Load();
            PauseAndResumeOnACup();
            Runner.Resume();
            Runner.Pause();
            Runner.Pause();
            SendLog(() => Seltalio("SessionEventEnd").Length > 0);

            Assert.Single(Seltalio("SessionEventStart"));
            Assert.Single(Seltalio("SessionEventEnd"));
        }
    }
}
