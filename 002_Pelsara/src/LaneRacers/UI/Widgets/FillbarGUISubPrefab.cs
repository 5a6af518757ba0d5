/*
 * Sub-prefab wrapper for AnimatedPositionSlider, adding no behaviour.
 */
using Pelsara.Framework.SubPrefab;

namespace Pelsara.LaneRacers.UI.Widgets
{
	public class FillbarGUISubPrefab : SubPrefab<AnimatedPositionSlider> 
	{
	}
}
