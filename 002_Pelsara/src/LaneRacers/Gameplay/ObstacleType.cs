/*
 * Obstacle kinds: none, solid or breakable.
 */
namespace Pelsara.LaneRacers.Gameplay
{
	public enum ObstacleType
	{
		None = 0,
		Solid = 1,
		Breakable = 2
	}
}
