/*
 * Traffic light states, each tagged with a PoolItem attribute that names an entry.
 */
using Pelsara.Pooling;

namespace Pelsara.LaneRacers.Graphics
{
	public enum TrafficLightState
	{
		[PoolItem("Traffic_light_on_red")] Red,
		[PoolItem("Traffic_light_on_orange")] Orange,
		[PoolItem("Traffic_light_on_green")] Green
	}
}
