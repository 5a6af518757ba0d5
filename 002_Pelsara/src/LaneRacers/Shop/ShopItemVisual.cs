/*
 * Gives named static access to six shop item visual entries kept in a registry-backed
 * ShopItemVisuals table, each holding a SnapshotPrefab GameObject. The table is fetched from
 * EnumRegistry by key on first use and cached. Each shortcut then fetches its own entry from that
 * table, casts it and caches it, retrying while either result is still null.
 */
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.Shop
{
	public class ShopItemVisual : EnumItem
	{
		private static ShopItemVisuals values;
		private static ShopItemVisual hardSmall;
		private static ShopItemVisual hardMedium;
		private static ShopItemVisual hardLarge;
		private static ShopItemVisual softSmall;
		private static ShopItemVisual softMedium;
		private static ShopItemVisual softLarge;
		/// <summary>
		/// Public, so Unity serializes it and any code can overwrite it at runtime; it is null on
		/// an entry where no prefab was assigned.
		/// </summary>
		public GameObject SnapshotPrefab;

		public static ShopItemVisuals Values
		{
			get
			{
				if (values == null)
				{
					values = (ShopItemVisuals)EnumRegistry.GetEnum("c789f229a30bbf54484f9ed86c9a3a7b");
				}

				return values;
			}
		}

		/// <summary>
		/// Hard and soft variants each come in small, medium and large; every one is a separate
		/// entry with its own key and cache.
		/// </summary>
		public static ShopItemVisual HardSmall
		{
			get
			{
				if (hardSmall == null && Values != null)
				{
					hardSmall = (ShopItemVisual)Values.GetEnumItem("d7bd2708db6f5c349a9a7e27268e41b3");
				}

				return hardSmall;
			}
		}

		public static ShopItemVisual HardMedium
		{
			get
			{
				if (hardMedium == null && Values != null)
				{
					hardMedium = (ShopItemVisual)Values.GetEnumItem("666d523c33976df42b9dc84469d42be6");
				}

				return hardMedium;
			}
		}

		public static ShopItemVisual HardLarge
		{
			get
			{
				if (hardLarge == null && Values != null)
				{
					hardLarge = (ShopItemVisual)Values.GetEnumItem("d02befe9470035a49a5f41d5858a5b4e");
				}

				return hardLarge;
			}
		}

		public static ShopItemVisual SoftSmall
		{
			get
			{
				if (softSmall == null && Values != null)
				{
					softSmall = (ShopItemVisual)Values.GetEnumItem("d05c3fc5dbac99c4e9a3cdb5d862b4ca");
				}

				return softSmall;
			}
		}

		public static ShopItemVisual SoftMedium
		{
			get
			{
				if (softMedium == null && Values != null)
				{
					softMedium = (ShopItemVisual)Values.GetEnumItem("2bc819eee466c714989d8cd412ee482e");
				}

				return softMedium;
			}
		}

		public static ShopItemVisual SoftLarge
		{
			get
			{
				if (softLarge == null && Values != null)
				{
					softLarge = (ShopItemVisual)Values.GetEnumItem("509dd61dcd54bf34ebfa89815b9c2898");
				}

				return softLarge;
			}
		}
	}
}
