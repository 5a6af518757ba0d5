using System;

namespace Pelsara.Framework.Audio
{
	/// <summary>
	/// Plays sounds on players of its own and keeps the volume of each channel.
	/// </summary>
	public interface IAudioService
	{
		/// <summary>
		/// Plays the sound on a new player that goes away once the sound has ended or is stopped.
		/// Priority follows the engine's convention: 0 is the most important, 128 the default.
		/// The player is placed at the owner (a GameObject or Component) when one is given;
		/// onFinished runs when the sound ends by itself, not when it is stopped.
		/// </summary>
		AudioPlayer PlaySound(AudioContext context, int priority, UnityEngine.Object owner = null, Action onFinished = null);

		/// <summary>
		/// From 0 (muted) to 1; every channel starts at 1.
		/// </summary>
		float GetChannelVolume(AudioChannel channel);

		void SetChannelVolume(AudioChannel channel, float volume);
	}
}
