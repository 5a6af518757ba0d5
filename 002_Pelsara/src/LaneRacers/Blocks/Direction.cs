/*
 * Lateral direction as -1, 0 or 1 for left, center and right.
 */
namespace Pelsara.LaneRacers.Blocks
{
	public enum Direction
	{
		Left = -1,
		Center = 0,
		Right = 1
	}
}
