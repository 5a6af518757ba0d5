/*
 * Plays a clip when the player's vehicle enters this trigger. With loopTillExit set, the clip is
 * faded out over fadeDurationOnEndLoop seconds when that vehicle leaves. Other colliders are
 * ignored.
 */
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.LaneRacers.Gameplay;
using UnityEngine;

namespace Pelsara.LaneRacers.Audio
{
    public class PlayAudioOnTriggerEnter : MonoBehaviour
    {
        [SerializeField]
        private AudioKeyReference audioKey;
        private AudioPlayer audioPlayer;

        [SerializeField]
        private bool loopTillExit;

        [SerializeField]
        private float fadeDurationOnEndLoop = 0.5f;

        private void OnTriggerEnter(Collider other)
        {
            if (!IsPlayer(other))
            {
                return;
            }

            // Each player entry starts a new player and overwrites the stored one, so the exit
            // fade only reaches the most recent.
            audioPlayer = audioKey.Play(this);
        }
        private void OnTriggerExit(Collider other)
        {
            if (audioPlayer == null || !loopTillExit)
            {
                return;
            }

            if (!IsPlayer(other))
            {
                return;
            }

            audioPlayer.FadeOut(fadeDurationOnEndLoop);
        }

        private bool IsPlayer(Collider collider)
        {
            // The tag check comes first, so the parent search only runs for colliders tagged
            // Player.
            if (collider.tag != "Player")
            {
                return false;
            }

            var vehicle = collider.gameObject.GetComponentInParent<Vehicle>();
            // The Vehicle can sit on a parent of the collider, and it must also report itself as
            // the player.
            return vehicle != null && vehicle.IsPlayer();
        }
    }
}
