/*
 * Plays a clip on a pooled object's own AudioPlayer each time the pool spawns it, optionally after
 * a delay, and stops the player on despawn. The player is fetched in OnPool, so the pool must call
 * OnPool before the first spawn.
 */
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Routines;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.LaneRacers.Audio
{
    [RequireComponent(typeof(AudioPlayer))]
    public class PlayAudioOnSpawn : MonoBehaviour, IOnSpawn, IOnDespawn, IOnPool
    {
        [SerializeField] private AudioKeyReference audioKey;
        private AudioPlayer audioPlayer;

        [SerializeField] private float delay;

        void IOnSpawn.OnSpawn()
        {
            // A delay of zero or less plays at once; a positive delay waits that many seconds
            // through a Routine.
            if (delay > 0)
            {
                Routine.WaitForSeconds(delay, () =>
                {
                    audioKey.Play(audioPlayer, this);
                });
                return;
            }

            audioKey.Play(audioPlayer, this);
        }

        void IOnPool.OnPool()
        {
            audioPlayer = GetComponent<AudioPlayer>();
        }

        void IOnDespawn.OnDespawn()
        {
            audioPlayer.Stop();
        }
    }
}
