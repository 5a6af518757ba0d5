using System;
using UnityEngine;

namespace Pelsara.Framework.Audio
{
	/// <summary>
	/// One playable sound: a clip with the volume, pitch, looping and channel it plays with.
	/// </summary>
	[Serializable]
	public class AudioContext
	{
		[SerializeField]
		private AudioClip clip;

		[SerializeField]
		private float volume = 1f;

		[SerializeField]
		private float pitch = 1f;

		[SerializeField]
		private bool loop;

		[SerializeField]
		private AudioChannel channel;

		public AudioClip Clip { get { return clip; } }

		public float Volume { get { return volume; } }

		public float Pitch { get { return pitch; } }

		/// <summary>
		/// A looping sound plays until it is stopped.
		/// </summary>
		public bool Loop { get { return loop; } }

		public AudioChannel Channel { get { return channel; } }
	}
}
