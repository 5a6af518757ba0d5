/*
 * Exposes the two special deal kinds, Lootbox and Predefined, as lazily cached entries of the
 * SpecialDealTypes table from EnumRegistry; a null table or entry leaves its cache empty so the
 * next read looks it up again.
 */
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.Shop
{
	public class SpecialDealType : EnumItem
	{
		private static SpecialDealTypes values;
		private static SpecialDealType lootbox;
		private static SpecialDealType predefined;

		public static SpecialDealTypes Values
		{
			get
			{
				if (values == null)
				{
					values = (SpecialDealTypes)EnumRegistry.GetEnum("ea83eeac4dfaaa04aa9fb7d4f10d6bf4");
				}

				return values;
			}
		}

		/// <summary>
		/// Once cached, every later read returns the same object, so callers can compare deal types
		/// by reference.
		/// </summary>
		public static SpecialDealType Lootbox
		{
			get
			{
				if (lootbox == null && Values != null)
				{
					lootbox = (SpecialDealType)Values.GetEnumItem("132ec5a2ecceded4291a019690e1448c");
				}

				return lootbox;
			}
		}

		public static SpecialDealType Predefined
		{
			get
			{
				if (predefined == null && Values != null)
				{
					predefined = (SpecialDealType)Values.GetEnumItem("53b89a6f6cc1ddd4aaa8b3df870d3f1e");
				}

				return predefined;
			}
		}
	}
}
