/*
 * Overrides the tooltip click to pass spinTokenService.TokenIncreaseTimeoutMinutes as the
 * tooltip's single string parameter.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Metagame;

namespace Pelsara.LaneRacers.UI
{
  public class SpinTokenTooltipButton : TooltipButton
  {
    [Inject]
    private SpinTokenService spinTokenService;

    protected override void OnButtonClick()
    {
      dispatcher.Dispatch(this, new ToggleTooltipEvent(key.Localized, RectTransform, spinTokenService.TokenIncreaseTimeoutMinutes.ToString()));
    }
  }
}
