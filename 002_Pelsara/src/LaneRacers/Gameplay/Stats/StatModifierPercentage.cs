/*
 * Adds a share of the base value to the running maximum: a Percentage of 0.2 on base 50 adds 10,
 * and ToString shows it as +20%.
 */
using System;

namespace Pelsara.LaneRacers.Gameplay.Stats
{
	public class StatModifierPercentage : IStatModifier
	{
		public float Percentage
		{
			get;
			set;
		}

		public StatModifierPercentage(float percentage)
		{
			Percentage = percentage;
		}

		public float Modify(float baseValue, float currentMaxValue)
		{
			return baseValue * Percentage + currentMaxValue;
		}

		public bool IsPositiveEffect()
		{
			return Percentage >= 0.0f;
		}

		public override string ToString()
		{
			string sign = IsPositiveEffect() ? "+" : String.Empty;
			return String.Format("{0}{1}%", sign, Percentage * 100.0f);
		}
	}
}
