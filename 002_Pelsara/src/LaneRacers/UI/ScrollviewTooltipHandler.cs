/*
 * Dispatches a HideTooltipEvent through the injected event tracker whenever the sibling
 * ScrollRect's value changes, so any scrolling of this view sends a hide message.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.EventTracking;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI
{
  [RequireComponent(typeof(ScrollRect))]
  public class ScrollviewTooltipHandler : MonoBehaviour
  {
    private ScrollRect scrollRect;

    [Inject]
    protected IEventTracker dispatcher;

    private void Awake()
    {
      ServiceInjector.InjectInto(this);
      scrollRect = GetComponent<ScrollRect>();
      scrollRect.onValueChanged.AddListener(OnScroll);
    }

    public void OnScroll(Vector2 scroll)
    {
      dispatcher.Dispatch(this, new HideTooltipEvent());
    }
  }
}
