/*
 * Exposes a ShopCardRewardVisual through the generic SubPrefab wrapper, adding nothing.
 */
using Pelsara.Framework.SubPrefab;

namespace Pelsara.LaneRacers.UI.Shop
{
	public class ShopCardRewardVisualSubPrefab : SubPrefab<ShopCardRewardVisual>
	{
	}
}
