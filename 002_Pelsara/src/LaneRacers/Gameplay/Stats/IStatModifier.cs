/*
 * Modifies a stat's base value given the current maximum, and reports whether the effect is
 * positive.
 */
namespace Pelsara.LaneRacers.Gameplay.Stats
{
	public interface IStatModifier
	{
		float Modify(float baseValue, float currentMaxValue);
		bool IsPositiveEffect();
	}
}
