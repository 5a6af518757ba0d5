/*
 * Carries an upgrade level; VehicleOverviewWindow passes it to its level preview.
 */
namespace Pelsara.LaneRacers.UI.Events
{
  using JetBrains.Annotations;

  public class ShowUpgradePreviewEvent
  {
    public ShowUpgradePreviewEvent(int previewLevel)
    {
      this.PreviewLevel = previewLevel;
    }

    [PublicAPI]
    public int PreviewLevel { get; private set; }
  }
}
