using System;
using UnityEngine;

namespace Pelsara.Framework.Audio.Library
{
	/// <summary>
	/// A serialized slot for an audio key; it may be left empty, and then plays nothing. It
	/// converts to its key, so comparing it with a null AudioKey tells whether it is set.
	/// </summary>
	[Serializable]
	public class AudioKeyReference
	{
		private const int DEFAULT_PRIORITY = 128;

		[SerializeField]
		private AudioKey audioKey;

		public AudioKey AudioKey { get { return audioKey; } }

		public static implicit operator AudioKey(AudioKeyReference reference)
		{
			return reference != null ? reference.audioKey : null;
		}

		/// <summary>
		/// Plays one of the key's variations on a player of the audio service, at the owner.
		/// onFinished runs when the sound ends by itself.
		/// </summary>
		public AudioPlayer Play(UnityEngine.Object owner, Action onFinished = null)
		{
			return (audioKey != null ? audioKey.AudioContextList : null).Play(owner, DEFAULT_PRIORITY, onFinished);
		}

		/// <summary>
		/// Plays one of the key's variations on the given player.
		/// </summary>
		public void Play(AudioPlayer player, UnityEngine.Object owner)
		{
			(audioKey != null ? audioKey.AudioContextList : null).Play(player, owner);
		}
	}
}
