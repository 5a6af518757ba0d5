/*
 * Plays the configured sound on every click of the Button on the same GameObject; the listener
 * added in Awake is removed in OnDestroy.
 */
using Pelsara.Framework.Audio.Library;
using Pelsara.LaneRacers.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.Audio
{
	[RequireComponent( typeof(Button) )]
	public class ButtonSoundController : MonoBehaviour
	{
		[SerializeField] private AudioKeyReference buttonSound;

		private Button button;

		void Awake()
		{
			button = GetComponent<Button>();
			button.onClick.AddListener( PlaySound );
		}

		void OnDestroy()
		{
			button.onClick.RemoveListener( PlaySound );
		}

		private void PlaySound()
		{
			buttonSound.Play( this, null );
		}
	}
}
