/*
 * Asks tooltip listeners to toggle a tip anchored at Source; Parameters stays null unless extra
 * strings are passed.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
  public class ToggleTooltipEvent
  {
    public string Tip;
    public RectTransform Source;
    public string[] Parameters;

    public ToggleTooltipEvent(string tip, RectTransform source, params string[] parameters)
    {
      Tip = tip;
      Source = source;
      Parameters = parameters;
    }

		public ToggleTooltipEvent(string tip, RectTransform source)
		{
			Tip = tip;
			Source = source;
			Parameters = null;
		}
	}
}
