/*
 * Holds a stat's base value, its modifiers and a current value. The current value never drops
 * below 0 and, while IsClamped, never goes above the modified maximum. The maximum is recomputed
 * on each call by running the modifiers in order. Changes to the base or the modifiers rescale the
 * current value so that it keeps its fraction of the maximum. OnStatChangedEvent fires only when
 * the current value really changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Stats
{
	public class BaseStat
	{
		public string StatsType { get { return StatType.ToString(); } }

		public StatsType StatType { get; protected set; }

		public bool IsClamped { get; set; }
		public float BaseValue { get; protected set; }
		public float CurrentValue { get; protected set; }

		public List<IStatModifier> Modifiers { get; protected set; }

		public Action<BaseStat> OnStatChangedEvent;

		public BaseStat(StatsType statType, float baseValue)
		{
			StatType = statType;
			BaseValue = baseValue;
			CurrentValue = baseValue;
			IsClamped = true;
			Modifiers = new List<IStatModifier>();
		}

		public float GetCurrentValueFraction()
		{
			float maxValue = GetMaxValue();

			return maxValue == 0.0f ? 0.0f : CurrentValue / maxValue;
		}

		/// <summary>
		/// Each modifier receives the unchanged base and the running total, so with base 10 and two
		/// +20% percentage modifiers the result goes 10 → 12 → 14, not compounded.
		/// </summary>
		public float GetMaxValue()
		{
			float maxValue = BaseValue;

			for(int i = 0; i < Modifiers.Count; i++)
			{
				maxValue = Modifiers[i].Modify(BaseValue, maxValue);
			}

			return maxValue;
		}

		public bool IsMaxedOut()
		{
			// A maximum of 0 gives a fraction of 0, so such a stat never counts as maxed out.
			return Mathf.Approximately(GetCurrentValueFraction(), 1.0f);
		}

		public float DecrementValue(float amount)
		{
			return AdjustValue(-amount);
		}

		public float IncrementValue(float amount)
		{
			return AdjustValue(amount);
		}

		public float AdjustValue(float amount)
		{
			return SetCurrentValue(amount + CurrentValue);
		}

		public float SetCurrentValue(float value)
		{
			float clampedValue = IsClamped ? Mathf.Clamp(value, 0.0f, GetMaxValue()) : Mathf.Max(0.0f, value);
			// If the new value is approximately equal to the current one, nothing changes and no
			// event fires.
			if(Mathf.Approximately(CurrentValue, clampedValue))
			{
				return CurrentValue;
			}

			CurrentValue = clampedValue;
			if(OnStatChangedEvent != null)
			{
				OnStatChangedEvent(this);
			}

			return CurrentValue;
		}

		public void SetBaseValue(float value, bool scaleCurrentValue = true)
		{
			float oldMaxValue = GetMaxValue();
			BaseValue = value;
			HandleChangedBase(oldMaxValue, scaleCurrentValue);
		}

		public BaseStat AddModifier(IStatModifier modifier, bool scaleCurrentValue = true)
		{
			if(!Modifiers.Contains(modifier))
			{
				float oldMaxValue = GetMaxValue();
				Modifiers.Add(modifier);
				HandleChangedBase(oldMaxValue, scaleCurrentValue);
			}

			return this;
		}

		public void RemoveModifier(IStatModifier modifier, bool scaleCurrentValue = true)
		{
			if(Modifiers.Contains(modifier))
			{
				float oldMaxValue = GetMaxValue();
				Modifiers.Remove(modifier);
				HandleChangedBase(oldMaxValue, scaleCurrentValue);
			}
		}

		public void RemoveAllModifiers(bool scaleCurrentValue = true)
		{
			float oldMaxValue = GetMaxValue();
			Modifiers.Clear();
			HandleChangedBase(oldMaxValue, scaleCurrentValue);
		}

		private void HandleChangedBase(float oldMaxValue, bool scaleCurrentValue)
		{
			float newBaseValue = GetMaxValue();
			if(scaleCurrentValue)
			{
				// With no positive old maximum there is no fraction to keep, so the stat is filled
				// to the new maximum.
				if(oldMaxValue <= 0.0f)
				{
					SetCurrentValue(newBaseValue);
				}
				else
				{
					// Keeps the fraction: a current value of 5 with an old max of 10 and a new max
					// of 12 becomes 6.
					SetCurrentValue(CurrentValue * (newBaseValue / oldMaxValue));
				}
			}
			else
			{
				SetCurrentValue(CurrentValue);
			}
		}
	}
}
