using System;
using UnityEngine;

namespace Pelsara.Framework.Audio
{
	/// <summary>
	/// The scene's IAudioService: each sound gets a player on a child object of its own, which is
	/// destroyed once the sound has ended or was stopped, so a kept player never turns into
	/// another sound.
	/// </summary>
	public class AudioService : MonoBehaviour, IAudioService
	{
		private readonly float[] channelVolumes = { 1f, 1f };

		public AudioPlayer PlaySound(AudioContext context, int priority, UnityEngine.Object owner = null, Action onFinished = null)
		{
			GameObject voice = new GameObject("Sound " + (context != null && context.Clip != null ? context.Clip.name : "(none)"));
			voice.transform.SetParent(transform, false);
			AudioPlayer player = voice.AddComponent<AudioPlayer>();
			player.DestroyWhenDone = true;
			player.Priority = priority;
			player.Play(context, owner, onFinished);
			return player;
		}

		public float GetChannelVolume(AudioChannel channel)
		{
			return channelVolumes[(int)channel];
		}

		public void SetChannelVolume(AudioChannel channel, float volume)
		{
			channelVolumes[(int)channel] = Mathf.Clamp01(volume);
		}
	}
}
