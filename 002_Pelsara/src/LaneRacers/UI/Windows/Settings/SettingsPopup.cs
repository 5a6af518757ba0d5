/*
 * A settings popup type that adds nothing to BasePopup; it only gives the settings window its own
 * popup class.
 */
using Pelsara.LaneRacers.Ui.BasePopups;

namespace Pelsara.LaneRacers.UI.Windows.Settings
{
    public class SettingsPopup : BasePopup
    {

    }
}
