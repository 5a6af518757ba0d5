/*
 * Plays background music and ambient tracks as the game moves between states. After Awake injects
 * the state machine and volume controller, it hooks the menu and countdown states' enter events.
 * Entering the menu stops any ambient track and plays menu music. Entering the countdown plays a
 * race intro and schedules the main race music for when the intro clip ends. Ambient tracks are
 * swapped in from outside through PlayAmbientTrack, and OnDestroy cancels the pending switch and
 * removes the event handlers.
 */
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Core;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Routines;
using Pelsara.LaneRacers.StateMachine;
using Pelsara.LaneRacers.StateMachine.Game;
using UnityEngine;

namespace Pelsara.LaneRacers.Audio
{
    public class MusicController : MonoBehaviour
    {
        [Inject]
        private GameStateMachine stateMachine;
        [Inject]
        private AudioVolumeController audioManager;
        [SerializeField]
        private AudioKeyReference mainMenuMusic;
        [SerializeField]
        private AudioKeyReference raceMusicIntro;
        [SerializeField]
        private AudioKeyReference raceMusic;

        /// <summary>
        /// Each field holds the player started last on its channel, so a new request stops it first
        /// and this controller keeps at most one music and one ambient track going.
        /// </summary>
        private AudioPlayer currentAmbientTrack;
        private AudioPlayer currentMusicTrack;
        private Routine raceMusicRoutine;

        private void Awake()
        {
            // Injection must come before the subscriptions below, because they dereference
            // stateMachine.
            ServiceInjector.InjectInto(this);
            stateMachine.GetState<MenuState>().OnEnterEvent += PlayMenuAudio;
            stateMachine.GetState<CountdownState>().OnEnterEvent += PlayRaceAudio;
        }

        private void Start()
        {
            audioManager.SetVolumesByPreference();
        }

        public void PlayAmbientTrack(AudioKeyReference track)
        {
            if (currentAmbientTrack != null)
            {
                currentAmbientTrack.Stop();
            }

            currentAmbientTrack = track.Play(this);
        }

        private void OnDestroy()
        {
            raceMusicRoutine?.Stop();
            // If injection never filled stateMachine there are no handlers to remove.
            if (stateMachine == null)
            {
                return;
            }

            stateMachine.GetState<MenuState>().OnEnterEvent -= PlayMenuAudio;
            stateMachine.GetState<CountdownState>().OnEnterEvent -= PlayRaceAudio;
        }

        public void PlayMusic(AudioKeyReference audioKeyReference, bool muteAmbient = false)
        {
            if (muteAmbient)
            {
                StopAmbient();
            }

            if (currentMusicTrack != null)
            {
                currentMusicTrack.Stop();
            }

            currentMusicTrack = audioKeyReference.Play(this);
        }

        private void PlayRaceAudio()
        {
            PlayMusic(raceMusicIntro);
            // Only the first audio context's clip sets the wait: a 4.2 s intro clip starts race
            // music 4.2 s later.
            float introLength = raceMusicIntro.AudioKey.AudioContextList[0].Clip.length;
            // The switch to race music is skipped if the menu is entered or this controller is
            // destroyed before the wait ends.
            raceMusicRoutine?.Stop();
            raceMusicRoutine = Routine.WaitForSeconds(introLength, () => { PlayMusic(raceMusic); });
        }

        private void PlayMenuAudio()
        {
            // Cancelling the pending intro-to-race switch keeps race music from starting over the
            // menu music.
            raceMusicRoutine?.Stop();
            PlayMusic(mainMenuMusic, true);
        }
        /// <summary>
        /// The reference is kept after stopping, so a later PlayAmbientTrack calls Stop on it again
        /// before replacing it.
        /// </summary>
        public void StopAmbient()
        {
            if (currentAmbientTrack != null)
            {
                currentAmbientTrack.Stop();
            }
        }
    }
}
