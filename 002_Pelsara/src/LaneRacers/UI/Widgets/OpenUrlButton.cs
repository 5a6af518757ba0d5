/*
 * Opens a web address stored as a localized string, so each language can point somewhere
 * different, when its button is clicked.
 */
using Pelsara.Localizations;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Widgets
{
	public class OpenUrlButton : MonoBehaviour 
	{
		[SerializeField] private ButtonSubPrefab button;
		[SerializeField] private LocalizationKey urlLocalizationKey;

		private void Awake()
		{
			button.Instance.OnClickEvent += OnButtonClick;
		}

		private void OnDestroy()
		{
			button.Instance.OnClickEvent -= OnButtonClick;
		}

		private void OnButtonClick()
		{
			Application.OpenURL(urlLocalizationKey.Localized);
		}
	}
}
