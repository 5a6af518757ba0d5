/*
 * StatsContainer subclass whose only addition is an explicit empty constructor.
 */
using Pelsara.LaneRacers.Gameplay.Stats;

namespace Pelsara.LaneRacers.Gameplay
{
	public class VehicleStatsContainer : StatsContainer
	{
		public VehicleStatsContainer()
		{
		}
	}
}
