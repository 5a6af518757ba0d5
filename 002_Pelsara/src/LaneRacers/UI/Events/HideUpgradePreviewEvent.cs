namespace Pelsara.LaneRacers.UI.Events
{
  /// <summary>
  /// Carries no data; VehicleOverviewWindow clears the level preview that ShowUpgradePreviewEvent
  /// asked for.
  /// </summary>
  public class HideUpgradePreviewEvent
  {
  }
}
