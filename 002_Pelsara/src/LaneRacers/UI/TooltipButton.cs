/*
 * Clicking the sibling Button dispatches a ToggleTooltipEvent with the localized key and this
 * button's RectTransform; subclasses override OnButtonClick to add parameters.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.Localizations;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI
{
	[RequireComponent(typeof(Button))]
	public class TooltipButton : MonoBehaviour
	{
	  [SerializeField]
	  protected LocalizationKey key;

	  [Inject]
	  protected IEventTracker dispatcher;

	  private Button button;
	  private RectTransform cachedRectTransform;
	  protected RectTransform RectTransform
	  {
			get
			{
				// The cast is done once and cached, and it requires this object to be a UI element
				// with a RectTransform.
				if (cachedRectTransform == null)
					cachedRectTransform = (RectTransform)transform;
				return cachedRectTransform;
			}
		}

	  private void Awake()
	  {
			ServiceInjector.InjectInto(this);
			button = GetComponent<Button>();
			button.onClick.AddListener(OnButtonClick);
		}

	  protected virtual void OnButtonClick()
	  {
		  dispatcher.Dispatch(this, new ToggleTooltipEvent(key.Localized, RectTransform));
	  }
	}
}
