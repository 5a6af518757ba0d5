namespace Pelsara.LaneRacers.UI.Events
{
  using JetBrains.Annotations;

  /// <summary>
  /// The user has decided to skip the wheel spin.
  /// </summary>
  public class UserSkippedWheelEvent
  {
    /// <summary>
    /// Carries nothing, so receiving the event is the whole message.
    /// </summary>
    [PublicAPI]
    public UserSkippedWheelEvent()
    {
    }
  }
}
