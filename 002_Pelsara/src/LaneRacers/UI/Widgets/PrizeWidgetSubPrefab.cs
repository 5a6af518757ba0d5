/*
 * Sub-prefab wrapper typed to PrizeWidget, adding no members of its own.
 */
using Pelsara.Framework.SubPrefab;

namespace Pelsara.LaneRacers.UI.Widgets
{
    public class PrizeWidgetSubPrefab : SubPrefab<PrizeWidget>
    {

    }
}
