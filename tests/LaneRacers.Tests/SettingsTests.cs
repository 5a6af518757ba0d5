using System;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Social.Facebook;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers;
using Pelsara.LaneRacers.Audio;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Social;
using Pelsara.LaneRacers.UI.Windows.Settings;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using FB = Facebook.Unity.FB;

namespace LaneRacers.Tests
{
    /// <summary>
    /// The settings window's music and effects toggles and its Facebook log-in button. The start scene has
    /// no settings window yet, so the part of the scene these tests need is built as GameScene builds it: the reporter
    /// with the audio, music, volume, Facebook and character services, and the settings and message windows
    /// (Scene/SettingsWindow, Scene/SimplePopupWindow).
    /// </summary>
    public class SettingsTests : IDisposable
    {
        private static readonly Type[] Services =
        {
            typeof(CharacterFactory), typeof(AudioService), typeof(MusicController), typeof(AudioVolumeController), typeof(LaneRacersFacebookService)
        };

        private readonly DataFolder data;
        private WindowManager manager;

        public SettingsTests()
        {
            Engine.Reset();
            data = DataFolder.Game();
        }

        public void Dispose()
        {
            data.Dispose();
        }

        private static IAudioService Audio
        {
            get { return GameRun.Get<IAudioService>(); }
        }

        private Window Settings
        {
            get { return manager.GetWindow<Window>(WindowID.SettingsWindow); }
        }

        private Toggle Toggle<T>() where T : BaseToggle
        {
            return Settings.GetComponentInChildren<T>(true).GetComponentInChildren<Toggle>(true);
        }

        private string FacebookStatus
        {
            get { return Settings.GetComponentInChildren<FacebookButton>(true).GetComponentInChildren<TextMeshProUGUI>(true).text; }
        }

        private void StartGameAndOpenSettings()
        {
            manager = GameRun.LoadParts(Services, new[] { "SettingsWindow", "SimplePopupWindow" });
            manager.Open(WindowID.SettingsWindow);
            Runner.Wait(2f);
        }

        /// <summary>
        /// The player taps that switch (there are two of the same name, so the tap goes to this one).
        /// </summary>
        private static void Tap(Toggle toggle)
        {
            ExecuteEvents.ExecuteHierarchy(toggle.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            Runner.Step();
        }

        [Fact]
        public void TogglesTurnMusicAndEffectsOffAndFacebookLogsIn()
        {
            StartGameAndOpenSettings();
            Assert.True(Toggle<MusicWidget>().isOn);
            Assert.Equal("Log in", FacebookStatus);

            Tap(Toggle<MusicWidget>());
            Assert.Equal(0f, Audio.GetChannelVolume(AudioChannel.Music));
            Assert.Equal(1f, Audio.GetChannelVolume(AudioChannel.Effects));
            Tap(Toggle<FxWidget>());
            Assert.Equal(0f, Audio.GetChannelVolume(AudioChannel.Effects));

            Runner.Tap("FacebookButton");
            Runner.Wait(1f);
            Assert.True(FB.IsLoggedIn);
            Assert.Equal("Log out", FacebookStatus);
            Assert.NotNull(GameRun.Get<BasePlayerDataService>().PlayerData.FacebookUser.Id);
        }

        [Fact]
        public void TheChoiceIsSavedShownAgainAndAppliedOnTheNextStart()
        {
            StartGameAndOpenSettings();
            Tap(Toggle<FxWidget>());
            Runner.Quit();
            Runner.Reset();

            StartGameAndOpenSettings();
            Assert.False(Toggle<FxWidget>().isOn);
            Assert.True(Toggle<MusicWidget>().isOn);
            Assert.Equal(0f, Audio.GetChannelVolume(AudioChannel.Effects));
            Assert.Equal(1f, Audio.GetChannelVolume(AudioChannel.Music));

            // The pause window mutes both channels and unmutes them to the player's choice.
            GameRun.Get<AudioVolumeController>().MuteMusicAndSfx();
            GameRun.Get<AudioVolumeController>().UnMuteMusicAndSfx();
            Assert.Equal(0f, Audio.GetChannelVolume(AudioChannel.Effects));
            Assert.Equal(1f, Audio.GetChannelVolume(AudioChannel.Music));
        }

        [Fact]
        public void TheFacebookButtonLogsOutWhenLoggedIn()
        {
            StartGameAndOpenSettings();
            Runner.Tap("FacebookButton");
            Runner.Wait(1f);
            Runner.Tap("FacebookButton");
            Runner.Step();
            Assert.False(FB.IsLoggedIn);

            manager.Close(WindowID.SettingsWindow);
            Runner.Wait(1f);
            manager.Open(WindowID.SettingsWindow);
            Runner.Wait(1f);
            Assert.Equal("Log in", FacebookStatus);

            // Logged in again, the scores are asked for anew and hold the local player.
            Runner.Tap("FacebookButton");
            Runner.Wait(1f);
            Assert.Single(GameRun.Get<FacebookService>().CachedLeaderboard);
        }
    }
}
