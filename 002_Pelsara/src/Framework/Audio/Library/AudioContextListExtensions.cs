using System;
using System.Collections.Generic;
using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine;

namespace Pelsara.Framework.Audio.Library
{
	/// <summary>
	/// Plays one of an audio key's variations, picked at random.
	/// </summary>
	public static class AudioContextListExtensions
	{
		/// <summary>
		/// Plays a random variation through the audio service (see IAudioService.PlaySound); an
		/// empty list gives a player that stays silent. Null when no audio service is registered.
		/// </summary>
		public static AudioPlayer Play(this IList<AudioContext> contexts, UnityEngine.Object owner, int priority, Action onFinished)
		{
			IAudioService audioService = new ServiceReference<IAudioService>().Reference;
			if (audioService == null)
			{
				Debug.LogWarning("No IAudioService to play a sound for " + owner);
				return null;
			}

			return audioService.PlaySound(contexts.PickRandom(), priority, owner, onFinished);
		}

		/// <summary>
		/// Plays a random variation on the given player, replacing what it was playing.
		/// </summary>
		public static void Play(this IList<AudioContext> contexts, AudioPlayer player, UnityEngine.Object owner)
		{
			player.Play(contexts.PickRandom(), owner, null);
		}

		private static AudioContext PickRandom(this IList<AudioContext> contexts)
		{
			return contexts == null || contexts.Count == 0 ? null : contexts[UnityEngine.Random.Range(0, contexts.Count)];
		}
	}
}
