using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Framework.Audio.Library
{
	/// <summary>
	/// A named sound of the game with its variations; playing the key plays one of them at random.
	/// </summary>
	[CreateAssetMenu(fileName = "Audio Key", menuName = "Pelsara/Audio/Audio Key")]
	public class AudioKey : ScriptableObject
	{
		[SerializeField]
		private List<AudioContext> audioContextList = new List<AudioContext>();

		public List<AudioContext> AudioContextList { get { return audioContextList; } }
	}
}
