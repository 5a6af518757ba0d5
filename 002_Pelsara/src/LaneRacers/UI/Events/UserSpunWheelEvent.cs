namespace Pelsara.LaneRacers.UI.Events
{
  using JetBrains.Annotations;

  /// <summary>
  /// The user has spun the wheel.
  /// </summary>
  public class UserSpunWheelEvent
  {
    /// <summary>
    /// Carries no data, so the event type alone is the signal.
    /// </summary>
    [PublicAPI]
    public UserSpunWheelEvent()
    {
    }
  }
}
