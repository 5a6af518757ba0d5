using System;
using System.Linq;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.Metagame;
using Prime31;
using UnityEngine;
using Xunit;

namespace LaneRacers.Tests
{
    /// <summary>
    /// The scene's NotificationService schedules "spin tokens full" when the player leaves the game with
    /// tokens to refill, and cancels it when the player comes back; the ids are kept in PlayerPrefs so a new run
    /// cancels what the last one scheduled.
    /// </summary>
    public class NotificationTests : IDisposable
    {
        private const int SpinTokenNotification = 1001;

        private readonly DataFolder data;

        public NotificationTests()
        {
            Engine.Reset();
            EtceteraAndroid.cancelNotification(SpinTokenNotification);
            data = DataFolder.Game();
        }

        public void Dispose()
        {
            EtceteraAndroid.cancelNotification(SpinTokenNotification);
            data.Dispose();
        }

        private static AndroidNotificationConfiguration[] Scheduled
        {
            get { return EtceteraAndroid.ScheduledNotifications.Where(n => n.requestCode == SpinTokenNotification).ToArray(); }
        }

        /// <summary>
        /// The player has spent tokens (two of five left, the last one given just now) and, unless told otherwise,
        /// has been shown the spin token tutorial.
        /// </summary>
        private static void SpendTokens(bool tutorialDone = true)
        {
            PlayerData player = GameRun.Get<BasePlayerDataService>().PlayerData;
            player.SpinTokens.SetAmount(2);
            player.LastTokenAllocatedDateTimeMillis = DateTime.Now.Ticks;
            if (tutorialDone)
            {
                GameRun.Get<TutorialService>().CompleteTutorial(TutorialId.SpinTokens);
            }
        }

        [Fact]
        public void PauseSchedulesSpinTokensFullAtTheRefillTimeAndResumeCancelsIt()
        {
            GameRun.Load();
            SpendTokens();

            Runner.Pause();
            AndroidNotificationConfiguration notification = Assert.Single(Scheduled);
            Assert.Equal("Spin tokens full", notification.title);
            int minutes = 3 * GameRun.Get<SpinTokenService>().TokenIncreaseTimeoutMinutes;
            Assert.InRange(notification.secondsFromNow, minutes * 60 - 5, minutes * 60);

            Runner.Resume();
            Assert.Empty(Scheduled);
        }

        [Fact]
        public void NothingIsScheduledWithFullTokensOrBeforeTheSpinTokenTutorial()
        {
            GameRun.Load();
            SpendTokens(false);
            Runner.Pause();
            Assert.Empty(Scheduled);
            Runner.Resume();

            GameRun.Get<TutorialService>().CompleteTutorial(TutorialId.SpinTokens);
            GameRun.Get<BasePlayerDataService>().PlayerData.SpinTokens.SetAmount(SpinTokenService.TOKEN_MAX_AMOUNT);
            Runner.Pause();
            Assert.Empty(Scheduled);
        }

        [Fact]
        public void QuitSchedulesAndTheNextRunCancelsWhatTheLastOneScheduled()
        {
            GameRun.Load();
            SpendTokens();
            Runner.Quit();
            Assert.Single(Scheduled);

            Runner.Reset();
            GameRun.Load();
            Assert.Empty(Scheduled);
        }
    }
}
