using System;
using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine;

namespace Pelsara.Framework.Audio
{
	/// <summary>
	/// Plays one sound at a time. The engine makes no sound here, so the player keeps the state a
	/// sound would have: it plays until its clip's length has passed (in real time, sped up or
	/// slowed down by the pitch), from the start again while it loops, and fades out over real
	/// time.
	/// </summary>
	public class AudioPlayer : MonoBehaviour
	{
		private AudioContext context;
		private Action onFinished;
		private float fadeSpeed;

		private ServiceReference<IAudioService> audioService;

		/// <summary>
		/// Set by the audio service on the players it makes, so they go away when their sound ends.
		/// </summary>
		internal bool DestroyWhenDone { get; set; }

		public float Volume { get; set; } = 1f;

		public float Pitch { get; set; } = 1f;

		/// <summary>
		/// The playback position in seconds.
		/// </summary>
		public float Time { get; set; }

		public bool IsPlaying { get; private set; }

		public int Priority { get; internal set; } = 128;

		/// <summary>
		/// Volume as heard: the player's volume times its channel's volume.
		/// </summary>
		public float OutputVolume
		{
			get
			{
				IAudioService service = audioService.Reference;
				return context == null || service == null ? Volume : Volume * service.GetChannelVolume(context.Channel);
			}
		}

		/// <summary>
		/// Starts the sound from the beginning with its own volume and pitch, replacing what was
		/// playing. A missing sound or clip leaves the player stopped.
		/// </summary>
		internal void Play(AudioContext context, UnityEngine.Object owner, Action onFinished)
		{
			this.context = context;
			this.onFinished = onFinished;
			fadeSpeed = 0f;
			Time = 0f;
			Volume = context != null ? context.Volume : 1f;
			Pitch = context != null ? context.Pitch : 1f;

			Transform ownerTransform = owner is GameObject ? ((GameObject)owner).transform : owner is Component ? ((Component)owner).transform : null;
			if (ownerTransform != null)
			{
				transform.position = ownerTransform.position;
			}

			IsPlaying = context != null && context.Clip != null;
			if (!IsPlaying)
			{
				End(false);
			}
		}

		public void Stop()
		{
			End(false);
		}

		/// <summary>
		/// Lowers the volume to 0 over the duration, then stops; no duration stops at once.
		/// </summary>
		public void FadeOut(float duration)
		{
			if (!IsPlaying)
			{
				return;
			}

			if (duration <= 0f)
			{
				Stop();
				return;
			}

			fadeSpeed = Volume / duration;
		}

		private void Update()
		{
			if (!IsPlaying)
			{
				return;
			}

			float deltaTime = UnityEngine.Time.unscaledDeltaTime;
			if (fadeSpeed > 0f)
			{
				Volume -= fadeSpeed * deltaTime;
				if (Volume <= 0f)
				{
					Volume = 0f;
					Stop();
					return;
				}
			}

			Time += deltaTime * Mathf.Abs(Pitch);
			float length = context.Clip.length;
			if (Time < length)
			{
				return;
			}

			if (context.Loop)
			{
				Time = length > 0f ? Time % length : 0f;
			}
			else
			{
				Time = length;
				End(true);
			}
		}

		private void End(bool finished)
		{
			bool wasPlaying = IsPlaying;
			IsPlaying = false;
			fadeSpeed = 0f;
			Action callback = onFinished;
			onFinished = null;

			if (DestroyWhenDone)
			{
				Destroy(gameObject);
			}

			if (finished && wasPlaying && callback != null)
			{
				callback();
			}
		}
	}
}
