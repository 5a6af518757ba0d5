/*
 * Track lanes defined from Direction values, so casting through int maps lanes and directions one
 * to one.
 */
namespace Pelsara.LaneRacers.Blocks
{
	public enum TrackLane
	{
		Left = Direction.Left,
		Center = Direction.Center,
		Right = Direction.Right
	}
}
