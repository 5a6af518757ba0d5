namespace Pelsara.LaneRacers.Gameplay.Stats
{
	public class StatModifierValue : IStatModifier
	{
		public float Value
		{
			get;
			set;
		}

		/// <summary>
		/// Whether this Stat Modifier caps out the new max
		/// </summary>
		/// <value><c>true</c> if this instance is capped; otherwise, <c>false</c>.</value>
		public bool Capped
		{
			get;
			set;
		}
			
		public StatModifierValue(float value, bool capped = false)
		{
			Value = value;
			Capped = capped;	
		}

		/// <summary>
		/// Capped means the result is the larger of base + Value and the running max. With base 10,
		/// Value 5 and running max 20, it stays 20; uncapped, it would be 25.
		/// </summary>
		public float Modify(float baseValue, float currentMaxValue)
		{
			if(Capped && (baseValue + Value > currentMaxValue))
			{
				return baseValue + Value;
			}
			else if(Capped)
			{
				return currentMaxValue;
			}

			return currentMaxValue + Value;
		}

		public bool IsPositiveEffect()
		{
			return Value >= 0.0f;
		}

		public override string ToString()
		{
			string sign = IsPositiveEffect() ? "+" : string.Empty;
			return string.Format("{0}{1}", sign, Value);
		}
	}
}
