using System;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.External;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.PlayerSaveData;
using UnityEngine;
using Xunit;

namespace LaneRacers.Tests
{
    /// <summary>
    /// LaneRacersCloudSavingService stores each local save in the signed-in player's Google Play saved game
    /// once it has read the cloud copy (when the menu gets focus), and offers the cloud copy in CloudRestoringWindow
    /// when it has more play time. Each device is a later run of the Game scene (see Session.LoadLaterRun), whose menu
    /// shows the cup popup too.
    /// </summary>
    public class CloudSavingTests : IDisposable
    {
        private readonly string folder;
        private readonly DataFolder data;

        public CloudSavingTests()
        {
            folder = Engine.Reset();
            ServiceLocator.Instance.RemoveAll();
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

        private static WindowState RestoreWindowState
        {
            get { return WindowID.CloudRestoringWindow.GetWindow().State; }
        }

        /// <summary>
        /// A later run (with the local player's changes) on this device, at its menu.
        /// </summary>
        private static void StartGame(Action<PlayerData> local = null)
        {
            Session.LoadLaterRun(local);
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
        /// The player plays on a new device: no local save, the same cloud.
        /// </summary>
        private void ChangeDevice(Action<PlayerData> local = null)
        {
            File.Delete(Path.Combine(folder, "PlayerPrefs.json"));
            Session.Restart();
            StartGame(local);
        }

        /// <summary>
        /// A player who saved to the cloud plays on a new device.
        /// </summary>
        private void SaveToTheCloudAndChangeDevice(string name, TimeSpan played, Action<PlayerData> local = null)
        {
            StartGame();
            PlayAndLeave(name, played);
            ChangeDevice(local);
        }

        [Fact]
        public void SavesGoToTheCloudOnceItIsReadAndAnotherDeviceIsOfferedTheLongerPlayedCopyUntilItIsTaken()
        {
            Session.LoadLaterRun();
            Assert.False(File.Exists(CloudFile));
            Runner.Wait(2f);
            PlayAndLeave("Cloud Player", TimeSpan.FromHours(5));
            TimeSpan played;
            Assert.Equal("Cloud Player", Cloud(out played).UserName);
            Assert.InRange(played, TimeSpan.FromHours(5), TimeSpan.FromHours(5.1));

            ChangeDevice();
            Assert.NotEqual("Cloud Player", PlayerDataService.PlayerData.UserName);
            Assert.Equal(WindowState.Shown, RestoreWindowState);
            Assert.Equal(WindowState.Shown, WindowID.CupStartWindowPopup.GetWindow().State);
            Runner.Wait(2f);
            Assert.Equal(WindowState.Shown, RestoreWindowState);

            Assert.True(Runner.Tap("useCloudButton"));
            Runner.Wait(2f);
            Assert.NotEqual(WindowState.Shown, RestoreWindowState);
            Assert.Equal("Cloud Player", PlayerDataService.PlayerData.UserName);
            Assert.InRange(PlayerDataService.PlayerData.TotalPlayedTime, TimeSpan.FromHours(5), TimeSpan.FromHours(5.1));
            Session.Restart();
            StartGame();
            Assert.Equal("Cloud Player", PlayerDataService.PlayerData.UserName);
            Assert.NotEqual(WindowState.Shown, RestoreWindowState);
        }

        [Fact]
        public void ACloudCopyWithLessPlayTimeIsNotOfferedAndTheNextSaveReplacesIt()
        {
            SaveToTheCloudAndChangeDevice("Cloud Player", TimeSpan.FromHours(1), local => local.TotalPlayedTime = TimeSpan.FromHours(2));
            Assert.NotEqual(WindowState.Shown, RestoreWindowState);

            PlayAndLeave("Local Player", TimeSpan.FromHours(2));
            TimeSpan played;
            Assert.Equal("Local Player", Cloud(out played).UserName);
        }

        [Fact]
        public void KeepingTheLocalDataLetsTheNextSaveOverwriteTheCloudCopy()
        {
            SaveToTheCloudAndChangeDevice("Cloud Player", TimeSpan.FromHours(5), local => local.UserName = "Local Player");
            Assert.Equal(WindowState.Shown, RestoreWindowState);

            Assert.True(Runner.Tap("useLocalButton"));
            Runner.Wait(2f);
            Assert.NotEqual(WindowState.Shown, RestoreWindowState);
            Assert.Equal("Local Player", PlayerDataService.PlayerData.UserName);
            PlayAndLeave("Local Player", TimeSpan.FromHours(1));
            TimeSpan played;
            Assert.Equal("Local Player", Cloud(out played).UserName);
            Assert.InRange(played, TimeSpan.FromHours(1), TimeSpan.FromHours(1.1));
        }
    }
}
