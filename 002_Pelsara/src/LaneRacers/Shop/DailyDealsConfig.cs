/*
 * Registry-backed enum whose items Car, CustomizationItem, Skin and Trail each carry a
 * localization key and a pattern texture. Values caches the collection from EnumRegistry, and each
 * named accessor looks up its item by a fixed key and caches it once found. Null results are not
 * cached, so lookups repeat until the registry supplies them.
 */
using UnityEngine;

using Pelsara.Framework.Enums;
using Pelsara.Localizations;

namespace Pelsara.LaneRacers.Shop
{
	public class DailyDealsConfig : EnumItem
	{
		static DailyDealsConfigs values;

		static DailyDealsConfig car;
		static DailyDealsConfig customizationItem;
		static DailyDealsConfig skin;
		static DailyDealsConfig trail;

		public static DailyDealsConfigs Values
		{
			get
			{
				if (values == null)
				{
					// Skipped once values is set.
					values = EnumRegistry.GetEnum<DailyDealsConfigs>("f3e1a6dc3f0ab854687ab988eae4153f");
				}
				return values;
			}
		}

		public static DailyDealsConfig Car
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((car == null) && (Values != null))
				{
					// Runs only if Values is non-null, so this stays null without throwing.
					car = Values.GetEnumItem<DailyDealsConfig>("310c53e743b15604289055d1d01c4851");
				}
				return car;
			}
		}

		public static DailyDealsConfig CustomizationItem
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((customizationItem == null) && (Values != null))
				{
					customizationItem = Values.GetEnumItem<DailyDealsConfig>("ab4bccbfb65c3494188e32314038123d");
				}
				return customizationItem;
			}
		}

		public static DailyDealsConfig Skin
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((skin == null) && (Values != null))
				{
					skin = Values.GetEnumItem<DailyDealsConfig>("f93ad8e87d1ccbd469ea9e080e4a3411");
				}
				return skin;
			}
		}

		public static DailyDealsConfig Trail
		{
			get
			{
				// @@LaneRacers: Auto generated code - do not hand edit!

				if ((trail == null) && (Values != null))
				{
					trail = Values.GetEnumItem<DailyDealsConfig>("0de44b9fd49a53447b0940d620bb806a");
				}
				return trail;
			}
		}

		/// <summary>
		/// Plain public fields, unlike properties, so callers can read and also assign them
		/// directly.
		/// </summary>
		public LocalizationKey LocalizationKey;
		public Texture2D Pattern;

	}
}
