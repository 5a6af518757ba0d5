/*
 * Camera movement styles: interpolate or room.
 */
namespace Pelsara.LaneRacers.Snapshots.Camera
{
	public enum CameraMovementType
	{
		Interpolate,
		Room
	}
}
