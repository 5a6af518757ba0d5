/*
 * Opens a set window when clicked. It hooks both a ButtonSubPrefab and a plain Button on the same
 * object if both are present, so either one triggers the open. Hooking happens only in
 * OnWindowInitialized, and OnDestroy undoes whatever was hooked.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI.Widgets
{
	public class OpenWindowButton : MonoBehaviour, IOnWindowInitialized
	{
		[Inject] private IWindowService windowService;
		
		[SerializeField] private WindowID targetWindowId;
		
		private ButtonSubPrefab buttonSubPrefab;
		private Button button;
		
		public void OnWindowInitialized(Window window)
		{
			// Injection happens here instead of in Awake, so windowService is null until the
			// owning window has initialized.
			ServiceInjector.InjectInto(this);

			buttonSubPrefab = GetComponent<ButtonSubPrefab>();
			if(buttonSubPrefab != null)
			{
				buttonSubPrefab.OnClickEvent += ButtonOnOnClickEvent;
			}
			
			button = GetComponent<Button>();
			if(button != null)
			{
				button.onClick.AddListener(ButtonOnOnClickEvent);
			}
		}
		
		private void ButtonOnOnClickEvent()
		{
			windowService.Open(targetWindowId, false);
		}

		private void OnDestroy()
		{
			// The fields stay null if the window never initialized, so these guards skip
			// unsubscribing.
			if(buttonSubPrefab != null)
			{
				buttonSubPrefab.OnClickEvent -= ButtonOnOnClickEvent;
			}
			
			if(button != null)
			{
				button.onClick.RemoveListener(ButtonOnOnClickEvent);
			}
		}
	}
}
