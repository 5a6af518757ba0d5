/*
 * Plays a sound when the attached particle system's live particle count rises between frames. The
 * check is skipped while the attached player is still playing, so overlapping emissions produce
 * one sound rather than many.
 */
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using UnityEngine;

namespace Pelsara.LaneRacers.Audio
{
    [RequireComponent(typeof(ParticleSystem))]
    [RequireComponent(typeof(AudioPlayer))]
    public class PlayAudioOnParticleEmit : MonoBehaviour
    {
        [SerializeField]
        private AudioKeyReference audioKey;
        private AudioPlayer audioPlayer;

        private ParticleSystem particleSystem;
        int lastParticleCount;

        void Awake()
        {
            audioPlayer = GetComponent<AudioPlayer>();
            particleSystem = GetComponent<ParticleSystem>();
        }

        void Update()
        {
            // The early return also skips the count update, so the next check compares against the
            // count from before playback began.
            if (audioPlayer.IsPlaying)
            {
                return;
            }

            // A count rising from 3 to 5 plays the sound, while a drop from 5 to 2 only stores 2.
            if (particleSystem.particleCount > lastParticleCount)
            {
                audioKey.Play(audioPlayer, this);
            }
            lastParticleCount = particleSystem.particleCount;
        }
    }
}
