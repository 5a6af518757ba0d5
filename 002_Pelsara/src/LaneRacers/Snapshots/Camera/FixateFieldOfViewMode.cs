/*
 * The axis along which field of view is fixed: horizontal or vertical.
 */
namespace Pelsara.LaneRacers.Snapshots.Camera
{
	public enum FixateFieldOfViewMode
	{
		Horizontal,
		Vertical
	}
}
