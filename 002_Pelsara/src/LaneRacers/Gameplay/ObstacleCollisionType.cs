/*
 * Obstacle collision outcomes numbered 0 to 4, from none to destroyed. Each hit kind carries a
 * ComponentModel Description attribute that can be read by reflection.
 */
using System.ComponentModel;

namespace Pelsara.LaneRacers.Gameplay
{
	public enum ObstacleCollisionType
	{
		None = 0,

		[Description("Vehicule executed a full stop.")]
		FullHit = 1,

		[Description("Vehicle crashed into obstacle at a less dramatic angle.")]
		GlanceHit = 2,

		[Description("Vehicle knocked down an obstacle or leaned against it.")]
		Breakthrough = 3,

		[Description("Vehicle exploded the obstacle like nothing.")]
		Destroyed = 4,
	}
}
