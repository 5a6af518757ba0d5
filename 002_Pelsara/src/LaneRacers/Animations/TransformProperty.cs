/*
 * Selects a transform channel: position, rotation or scale.
 */
namespace Pelsara.LaneRacers.Animations
{
	public enum TransformProperty
	{
		Position,
		Rotation,
		Scale
	}
}
