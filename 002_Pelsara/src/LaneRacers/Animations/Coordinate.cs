/*
 * Selects one axis: X, Y or Z.
 */
namespace Pelsara.LaneRacers.Animations
{
	public enum Coordinate
	{
		X,
		Y,
		Z
	}
}
