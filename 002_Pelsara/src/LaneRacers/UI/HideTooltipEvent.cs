/*
 * Carries no data; its type alone tells listeners to hide tooltips.
 */
namespace Pelsara.LaneRacers.UI
{
  public class HideTooltipEvent
  {
    public HideTooltipEvent()
    {
    }
  }
}
