using System;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;
using Pelsara.Framework.External;
using Pelsara.Framework.GameActivities;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.CloudSaving;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.UI.CloudRestoring;
using UnityEngine;
using Xunit;

namespace LaneRacers.Tests
{
    /// <summary>
    /// Job 18: LaneRacersCloudSavingService stores each local save in the signed-in player's Google Play saved game
    /// once it has read the cloud copy (when the menu gets focus), and offers the cloud copy in CloudRestoringWindow
    /// when it has more play time. The start scene has no CloudRestoringWindow yet, so the part of the scene the job
    /// needs is built as GameScene builds it: the reporter with the game activities and cloud services from their
    /// Scene/ data files, the menu and the cloud window (Scene/CloudRestoringWindow).
    /// </summary>
    public class CloudSavingTests : IDisposable
    {
        private static readonly Type[] Services = { typeof(CharacterFactory), typeof(GameActivitiesService), typeof(LaneRacersCloudSavingService) };

        private readonly string folder;
        private readonly DataFolder data;
        private WindowManager manager;

        public CloudSavingTests()
        {
            folder = Engine.Reset();
            data = DataFolder.Game();
        }

        public void Dispose()
        {
            data.Dispose();
        }

        private static BasePlayerDataService PlayerDataService
        {
            get { return GameRun.Get<BasePlayerDataService>(); }
        }

        private string CloudFile
        {
            get { return Path.Combine(folder, "SavedGames", "PlayerData.json"); }
        }

        /// <summary>
        /// The player data in the cloud, and the play time stored with it.
        /// </summary>
        private PlayerData Cloud(out TimeSpan played)
        {
            JObject saved = JObject.Parse(File.ReadAllText(CloudFile));
            played = saved["TotalTimePlayed"].ToObject<TimeSpan>();
            PlayerData player = null;
            JsonWrapper.FromJson(Encoding.UTF8.GetString(saved["Data"].ToObject<byte[]>()), ref player);
            return player;
        }

        private CloudRestoringWindow RestoreWindow
        {
            get { return manager.GetWindow<CloudRestoringWindow>(WindowID.CloudRestoringWindow); }
        }

        private void StartGame()
        {
            manager = GameRun.LoadParts(Services, new[] { "CloudRestoringWindow" }, WindowID.MenuWindow);
        }

        private void ShowMenu()
        {
            manager.Open(WindowID.MenuWindow);
            Runner.Wait(2f);
        }

        /// <summary>
        /// The player (named, with that much play time) changes something and leaves the game, which saves.
        /// </summary>
        private static void PlayAndLeave(string name, TimeSpan played)
        {
            PlayerData player = PlayerDataService.PlayerData;
            player.UserName = name;
            player.TotalPlayedTime = played;
            PlayerDataService.SetDirty();
            Runner.Pause();
            Runner.Resume();
        }

        /// <summary>
        /// A player who saved to the cloud plays on a new device: no local save, the same cloud.
        /// </summary>
        private void SaveToTheCloudAndChangeDevice(string name, TimeSpan played)
        {
            StartGame();
            ShowMenu();
            PlayAndLeave(name, played);
            Runner.Reset();
            File.Delete(Path.Combine(folder, "PlayerPrefs.json"));
            Runner.Reset();
            StartGame();
        }

        [Fact]
        public void SavesGoToTheCloudOnceItIsReadAndAnotherDeviceIsOfferedTheLongerPlayedCopy()
        {
            StartGame();
            PlayAndLeave("Cloud Player", TimeSpan.FromHours(5));
            Assert.False(File.Exists(CloudFile));

            ShowMenu();
            PlayAndLeave("Cloud Player", TimeSpan.FromHours(5));
            TimeSpan played;
            Assert.Equal("Cloud Player", Cloud(out played).UserName);
            Assert.InRange(played, TimeSpan.FromHours(5), TimeSpan.FromHours(5.1));

            Runner.Reset();
            File.Delete(Path.Combine(folder, "PlayerPrefs.json"));
            Runner.Reset();
            StartGame();
            Assert.NotEqual("Cloud Player", PlayerDataService.PlayerData.UserName);
            ShowMenu();
            Assert.Equal(WindowState.Shown, RestoreWindow.State);

            Runner.Tap("UseCloudButton");
            Runner.Wait(2f);
            Assert.Equal("Cloud Player", PlayerDataService.PlayerData.UserName);
            Assert.NotEqual(WindowState.Shown, RestoreWindow.State);
            Runner.Reset();
            StartGame();
            Assert.Equal("Cloud Player", PlayerDataService.PlayerData.UserName);
        }

        [Fact]
        public void ACloudCopyWithLessPlayTimeIsNotOfferedAndTheNextSaveReplacesIt()
        {
            SaveToTheCloudAndChangeDevice("Cloud Player", TimeSpan.FromHours(1));
            PlayerDataService.PlayerData.TotalPlayedTime = TimeSpan.FromHours(2);
            ShowMenu();
            Assert.NotEqual(WindowState.Shown, RestoreWindow.State);

            PlayAndLeave("Local Player", TimeSpan.FromHours(2));
            TimeSpan played;
            Assert.Equal("Local Player", Cloud(out played).UserName);
        }

        [Fact]
        public void KeepingTheLocalDataOverwritesTheCloudCopy()
        {
            SaveToTheCloudAndChangeDevice("Cloud Player", TimeSpan.FromHours(5));
            PlayAndLeave("Local Player", TimeSpan.FromHours(1));
            ShowMenu();

            Runner.Tap("UseLocalButton");
            Runner.Wait(2f);
            Assert.Equal("Local Player", PlayerDataService.PlayerData.UserName);
            TimeSpan played;
            Assert.Equal("Local Player", Cloud(out played).UserName);
        }
    }
}
