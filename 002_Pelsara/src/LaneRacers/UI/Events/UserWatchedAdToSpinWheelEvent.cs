/*
 * Carries no data; the event's type alone is the signal.
 */
namespace Pelsara.LaneRacers.UI.Events
{
  using JetBrains.Annotations;

  public class UserWatchedAdToSpinWheelEvent
  {
    public UserWatchedAdToSpinWheelEvent()
    {
    }
  }
}
