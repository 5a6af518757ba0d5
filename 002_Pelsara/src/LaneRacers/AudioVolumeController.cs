using Pelsara.Framework.Audio;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.PlayerSaveData;
using UnityEngine;

namespace Pelsara.LaneRacers
{
    /// <summary>
    /// Turns music and sound effects on and off. The preference flags are the player's choice,
    /// kept in the saved player data; the enabled flags are what plays right now, so a pause or an
    /// ad can mute both for a while and then return to the preference.
    /// </summary>
    public class AudioVolumeController : MonoBehaviour
    {
        private ServiceReference<IAudioService> audioService;
        private ServiceReference<BasePlayerDataService> playerDataService;

        public bool MusicPreferenceEnabled
        {
            get { return Preferences.MusicEnabled; }
            set
            {
                Preferences.MusicEnabled = value;
                playerDataService.Reference.SetDirty();
            }
        }

        public bool SfxPreferenceEnabled
        {
            get { return Preferences.SfxEnabled; }
            set
            {
                Preferences.SfxEnabled = value;
                playerDataService.Reference.SetDirty();
            }
        }

        public bool MusicEnabled
        {
            get { return audioService.Reference.GetChannelVolume(AudioChannel.Music) > 0f; }
            set { audioService.Reference.SetChannelVolume(AudioChannel.Music, value ? 1f : 0f); }
        }

        public bool SfxEnabled
        {
            get { return audioService.Reference.GetChannelVolume(AudioChannel.Effects) > 0f; }
            set { audioService.Reference.SetChannelVolume(AudioChannel.Effects, value ? 1f : 0f); }
        }

        private Preferences Preferences
        {
            get { return playerDataService.Reference.PlayerData.Preferences; }
        }

        public void SetVolumesByPreference()
        {
            MusicEnabled = MusicPreferenceEnabled;
            SfxEnabled = SfxPreferenceEnabled;
        }

        /// <summary>
        /// Silences both channels without touching the preferences.
        /// </summary>
        public void MuteMusicAndSfx()
        {
            MusicEnabled = false;
            SfxEnabled = false;
        }

        /// <summary>
        /// Returns both channels to the player's preference, so a channel the player turned off
        /// stays off.
        /// </summary>
        public void UnMuteMusicAndSfx()
        {
            SetVolumesByPreference();
        }
    }
}
