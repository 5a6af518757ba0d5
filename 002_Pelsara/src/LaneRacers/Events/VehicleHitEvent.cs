/*
 * Message naming the other Vehicle involved in a hit.
 */
using Pelsara.LaneRacers.Gameplay;

namespace Pelsara.LaneRacers.Events
{
	public class VehicleHitEvent
	{
		public Vehicle Other;

		public VehicleHitEvent(Vehicle other)
		{
			Other = other;
		}
	}
}
