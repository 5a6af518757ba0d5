/*
 * Swipe gesture directions, with None for no swipe.
 */
namespace Pelsara.LaneRacers.InputSystem
{
	public enum SwipeDirection
	{
		None,
		Left,
		Right,
		Up,
		Down
	}
}
