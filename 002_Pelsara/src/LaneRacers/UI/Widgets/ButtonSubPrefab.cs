/*
 * Configures its button instance from serialized fields when spawned: highlight and alert off,
 * icon, and localized text. It relays the instance's clicks through its own OnClickEvent. The
 * relay is connected only between the window being shown and hidden, so clicks are passed on only
 * while the window is shown.
 */
using System;
using Pelsara.Framework.SubPrefab;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Widgets
{
	public class ButtonSubPrefab : SubPrefab<AdvancedButtonBehaviour>, IOnWindowShown, IOnWindowHide
	{
		[SerializeField] private LocalizationKey key;
		[SerializeField] private Sprite icon;
		[SerializeField] private Vector2 iconNudge = Vector2.zero;
		[SerializeField] private Vector2 iconScale = Vector2.one;

		public event Action OnClickEvent;
		
		public override void OnInstantiate()
		{
			base.OnInstantiate();
			
			Instance.SetHighlightActive(false);
			Instance.SetAlertActive(false);
			Instance.SetButtonIcon(icon, iconNudge, iconScale);
			Instance.SetButtonText(key.Localized);
		}

		public void OnWindowShown()
		{
			Instance.OnClickEvent += OnClickCallback;
		}

		public void OnWindowHide()
		{
			Instance.OnClickEvent -= OnClickCallback;
		}

		private void OnClickCallback()
		{
			OnClickEvent?.Invoke();
		}
	}
}
