/*
 * Vehicle input commands: four directions, tap, or none.
 */
namespace Pelsara.LaneRacers.Gameplay
{
	public enum VehicleInputType
	{
		None,
		Left,
		Right,
		Up,
		Down,
		Tap
	}
}
