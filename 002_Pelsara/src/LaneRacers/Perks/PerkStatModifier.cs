/*
 * Applies a perk to one serialized stat: a flat modifier from the integer value and a percentage
 * modifier from the percent value.
 */
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Stats;
using UnityEngine;

namespace Pelsara.LaneRacers.Perks
{
	public class PerkStatModifier : PerkAbility
	{
		[SerializeField]
		private StatsType statToModify;

		public override void Initialize(Perk perk, Vehicle vehicle)
		{
			base.Initialize(perk, vehicle);
			BaseStat stat = vehicle.StatsContainer[statToModify];

			int intValue = perk.IntegerValue();
			// Zero or negative values add nothing, so a perk can supply either kind of modifier or
			// both.
			if (intValue > 0)
			{
				stat.AddModifier(new StatModifierValue(intValue, false), true);
			}

			float perkValue = perk.PercentValue();
			if (perkValue > 0)
			{
				stat.AddModifier(new StatModifierPercentage(perkValue), true);
			}
		}
	}
}
