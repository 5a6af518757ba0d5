/*
 * Defines the abstract base for reward entries kept in a registry-backed enumeration table, plus
 * static shortcuts to twenty-five specific entries. Values fetches the table from EnumRegistry by
 * a fixed key and caches it in a static field. Each shortcut then looks up its own entry in that
 * table by key, casts it to the concrete config type and caches the result. Both levels retry on
 * every read while their cache is still null, so a lookup that keeps returning null costs a
 * registry call each time instead of failing once. Each instance also carries a serialized visual
 * prefab and must report its RewardType through a subclass.
 */
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.UI;
using UnityEngine;
using UnityEngine.Serialization;

namespace Pelsara.LaneRacers.Metagame.RewardWheel
{
	/// <summary>
	/// Subclasses must supply RewardType and may replace how the visual prefab is obtained.
	/// </summary>
	public abstract class RewardConfig : EnumItem
	{
		/// <summary>
		/// Static, so one cached table is shared by every subclass and instance for the life of the
		/// process once it has been set.
		/// </summary>
		private static RewardTable values;
		/// <summary>
		/// Per-entry static caches, one for each shortcut property below; each starts null and is
		/// filled only by a lookup that returns a non-null item.
		/// </summary>
		private static HardCurrencyRewardConfig hardCurrencyHighAmount;
		private static HardCurrencyRewardConfig hardCurrencyLowAmount;
		private static HardCurrencyRewardConfig hardCurrencyMediumAmount;
		private static VehicleCardRewardConfig randomCarCardEpic;
		private static VehicleCardRewardConfig randomCarCardLegendary;
		private static VehicleCardRewardConfig randomCarCardRare;
		private static VehicleCardRewardConfig randomCarCardUncommon;
		private static VehicleSkinRewardConfig randomCarSkinUncommon;
		private static VehicleSkinRewardConfig randomCarSkinRare;
		private static VehicleSkinRewardConfig randomCarSkinEpic;
		private static VehicleSkinRewardConfig randomCarSkinLegendary;
		private static CustomizationItemRewardConfig randomCustomizationItemEpic;
		private static CustomizationItemRewardConfig randomCustomizationItemLegendary;
		private static CustomizationItemRewardConfig randomCustomizationItemRare;
		private static CustomizationItemRewardConfig randomCustomizationItemUncommon;
		private static SoftCurrencyRewardConfig softCurrencyHighAmount;
		private static SoftCurrencyRewardConfig softCurrencyLowAmount;
		private static SoftCurrencyRewardConfig softCurrencyMediumAmount;
		private static Rewards.TutorialCurrencyRewardConfig tutorialCurrencyReward;
		private static Rewards.TutorialVehicleRewardConfig tutorialVehicleReward;
		private static VehicleTrailRewardConfig randomCarTrailUncommon;
		private static VehicleTrailRewardConfig randomCarTrailRare;
		private static VehicleTrailRewardConfig randomCarTrailEpic;
		private static VehicleTrailRewardConfig randomCarTrailLegendary;
		private static Scripts.Metagame.Rewards.Configs.SpinTokenRewardConfig spinToken;

		/// <summary>
		/// Unity's FormerlySerializedAs lets assets that stored this value under the name
		/// rewardWheelItem still load it into rewardVisual; removing the attribute would leave the
		/// field empty in such assets.
		/// </summary>
		[FormerlySerializedAs("rewardWheelItem")]
		[SerializeField]
		private RewardVisual rewardVisual;

		/// <summary>
		/// Abstract, so every concrete subclass must state its category, and callers can branch on
		/// the category without knowing the subclass.
		/// </summary>
		public abstract RewardTypes RewardType { get; }
		/// <summary>
		/// If EnumRegistry returns null, values stays null and the next read calls GetEnum again
		/// instead of keeping the failure.
		/// </summary>
		public static RewardTable Values
		{
			get
			{
				if (values == null)
				{
					// The enum registered under this key must be a RewardTable; an object of
					// another type makes the explicit cast throw InvalidCastException.
					values = (RewardTable)EnumRegistry.GetEnum("1231c10a407904ef5a2b8d21924b306b");
				}

				return values;
			}
		}

		/// <summary>
		/// Pattern shared by every shortcut below: the Values != null guard turns a missing table
		/// into a null result instead of a NullReferenceException, and once an entry is cached it
		/// is never looked up again.
		/// </summary>
		public static HardCurrencyRewardConfig HardCurrencyHighAmount
		{
			get
			{
				// Because of short-circuit evaluation, Values is not read at all once this cache
				// is filled.
				if (hardCurrencyHighAmount == null && Values != null)
				{
					// A non-null item under this key must be a HardCurrencyRewardConfig or the
					// cast throws; a null item passes the cast and leaves the cache empty for the
					// next read.
					hardCurrencyHighAmount = (HardCurrencyRewardConfig)Values.GetEnumItem("3f19ad7b1393b7a428791176042cf137");
				}

				return hardCurrencyHighAmount;
			}
		}

		/// <summary>
		/// Same lookup with its own key; the low, medium and high hard currency amounts are
		/// separate table entries, so changing one key affects only that shortcut.
		/// </summary>
		public static HardCurrencyRewardConfig HardCurrencyLowAmount
		{
			get
			{
				if (hardCurrencyLowAmount == null && Values != null)
				{
					hardCurrencyLowAmount = (HardCurrencyRewardConfig)Values.GetEnumItem("a181696fd24c9724983cb4ab700d45d4");
				}

				return hardCurrencyLowAmount;
			}
		}

		public static HardCurrencyRewardConfig HardCurrencyMediumAmount
		{
			get
			{
				if (hardCurrencyMediumAmount == null && Values != null)
				{
					hardCurrencyMediumAmount = (HardCurrencyRewardConfig)Values.GetEnumItem("0eeb85d8f28a5b14bb864048020b22e0");
				}

				return hardCurrencyMediumAmount;
			}
		}

		/// <summary>
		/// The four vehicle card rarities, Uncommon, Rare, Epic and Legendary, each resolve a
		/// separate entry and share no state beyond Values, so one missing entry leaves the others
		/// working.
		/// </summary>
		public static VehicleCardRewardConfig RandomCarCardEpic
		{
			get
			{
				if (randomCarCardEpic == null && Values != null)
				{
					randomCarCardEpic = (VehicleCardRewardConfig)Values.GetEnumItem("9a12986e9abcd8b4daae94905a7e08a9");
				}

				return randomCarCardEpic;
			}
		}

		public static VehicleCardRewardConfig RandomCarCardLegendary
		{
			get
			{
				if (randomCarCardLegendary == null && Values != null)
				{
					randomCarCardLegendary = (VehicleCardRewardConfig)Values.GetEnumItem("b0a72b226f211b54b8e08672171f4ae0");
				}

				return randomCarCardLegendary;
			}
		}

		public static VehicleCardRewardConfig RandomCarCardRare
		{
			get
			{
				if (randomCarCardRare == null && Values != null)
				{
					randomCarCardRare = (VehicleCardRewardConfig)Values.GetEnumItem("6064884a2e2bd5a41941944f246cea16");
				}

				return randomCarCardRare;
			}
		}

		public static VehicleCardRewardConfig RandomCarCardUncommon
		{
			get
			{
				if (randomCarCardUncommon == null && Values != null)
				{
					randomCarCardUncommon = (VehicleCardRewardConfig)Values.GetEnumItem("19481a2a2d26cbe4997ff9c17b776d18");
				}

				return randomCarCardUncommon;
			}
		}

		/// <summary>
		/// Skin, customization item and trail shortcuts follow the same four-rarity layout as the
		/// vehicle cards, each with its own key and cache field.
		/// </summary>
		public static VehicleSkinRewardConfig RandomCarSkinUncommon
		{
			get
			{
				if (randomCarSkinUncommon == null && Values != null)
				{
					randomCarSkinUncommon = (VehicleSkinRewardConfig)Values.GetEnumItem("dc1ac9ed710864c44b39058fa740dd5d");
				}

				return randomCarSkinUncommon;
			}
		}

		public static VehicleSkinRewardConfig RandomCarSkinRare
		{
			get
			{
				if (randomCarSkinRare == null && Values != null)
				{
					randomCarSkinRare = (VehicleSkinRewardConfig)Values.GetEnumItem("ba83b93f821093148ba38c5d838ea67a");
				}

				return randomCarSkinRare;
			}
		}

		public static VehicleSkinRewardConfig RandomCarSkinEpic
		{
			get
			{
				if (randomCarSkinEpic == null && Values != null)
				{
					randomCarSkinEpic = (VehicleSkinRewardConfig)Values.GetEnumItem("22a11dae918932b49a50fdaf92302ed4");
				}

				return randomCarSkinEpic;
			}
		}

		public static VehicleSkinRewardConfig RandomCarSkinLegendary
		{
			get
			{
				if (randomCarSkinLegendary == null && Values != null)
				{
					randomCarSkinLegendary = (VehicleSkinRewardConfig)Values.GetEnumItem("6b61a2571e6d86c4288a02c6513b483f");
				}

				return randomCarSkinLegendary;
			}
		}

		public static CustomizationItemRewardConfig RandomCustomizationItemEpic
		{
			get
			{
				if (randomCustomizationItemEpic == null && Values != null)
				{
					randomCustomizationItemEpic = (CustomizationItemRewardConfig)Values.GetEnumItem("b97c220fb25aac245aa791b392c9c33e");
				}

				return randomCustomizationItemEpic;
			}
		}

		public static CustomizationItemRewardConfig RandomCustomizationItemLegendary
		{
			get
			{
				if (randomCustomizationItemLegendary == null && Values != null)
				{
					randomCustomizationItemLegendary = (CustomizationItemRewardConfig)Values.GetEnumItem("4267fc95cfc88ac4c9329c42ba9e7ded");
				}

				return randomCustomizationItemLegendary;
			}
		}

		public static CustomizationItemRewardConfig RandomCustomizationItemRare
		{
			get
			{
				if (randomCustomizationItemRare == null && Values != null)
				{
					randomCustomizationItemRare = (CustomizationItemRewardConfig)Values.GetEnumItem("ddeca104abc0e914c931f793248f65a0");
				}

				return randomCustomizationItemRare;
			}
		}

		public static CustomizationItemRewardConfig RandomCustomizationItemUncommon
		{
			get
			{
				if (randomCustomizationItemUncommon == null && Values != null)
				{
					randomCustomizationItemUncommon = (CustomizationItemRewardConfig)Values.GetEnumItem("35877175ee5482b42a3155848a21ee69");
				}

				return randomCustomizationItemUncommon;
			}
		}

		/// <summary>
		/// Soft currency mirrors the hard currency trio of low, medium and high amounts, typed as
		/// SoftCurrencyRewardConfig.
		/// </summary>
		public static SoftCurrencyRewardConfig SoftCurrencyHighAmount
		{
			get
			{
				if (softCurrencyHighAmount == null && Values != null)
				{
					softCurrencyHighAmount = (SoftCurrencyRewardConfig)Values.GetEnumItem("293d6f160e97d724fa2e3d8fdcf4fd63");
				}

				return softCurrencyHighAmount;
			}
		}

		public static SoftCurrencyRewardConfig SoftCurrencyLowAmount
		{
			get
			{
				if (softCurrencyLowAmount == null && Values != null)
				{
					softCurrencyLowAmount = (SoftCurrencyRewardConfig)Values.GetEnumItem("a5efc2270b338784d9dba5fc64eef886");
				}

				return softCurrencyLowAmount;
			}
		}

		public static SoftCurrencyRewardConfig SoftCurrencyMediumAmount
		{
			get
			{
				if (softCurrencyMediumAmount == null && Values != null)
				{
					softCurrencyMediumAmount = (SoftCurrencyRewardConfig)Values.GetEnumItem("6a6f73bbb6a89c34dbd1452bd8f5a57a");
				}

				return softCurrencyMediumAmount;
			}
		}

		/// <summary>
		/// The tutorial entries are typed with config classes from the Rewards namespace but are
		/// still read from the same RewardTable.
		/// </summary>
		public static Rewards.TutorialCurrencyRewardConfig TutorialCurrencyReward
		{
			get
			{
				if (tutorialCurrencyReward == null && Values != null)
				{
					tutorialCurrencyReward = (Rewards.TutorialCurrencyRewardConfig)Values.GetEnumItem("4e98db97f456afc44bf2882ce536be45");
				}

				return tutorialCurrencyReward;
			}
		}

		public static Rewards.TutorialVehicleRewardConfig TutorialVehicleReward
		{
			get
			{
				if (tutorialVehicleReward == null && Values != null)
				{
					tutorialVehicleReward = (Rewards.TutorialVehicleRewardConfig)Values.GetEnumItem("936f1da661307f349b2c5c9a3bc75b15");
				}

				return tutorialVehicleReward;
			}
		}

		public static VehicleTrailRewardConfig RandomCarTrailUncommon
		{
			get
			{
				if (randomCarTrailUncommon == null && Values != null)
				{
					randomCarTrailUncommon = (VehicleTrailRewardConfig)Values.GetEnumItem("5d99bf78198b4384a8184f625ceb9450");
				}

				return randomCarTrailUncommon;
			}
		}

		public static VehicleTrailRewardConfig RandomCarTrailRare
		{
			get
			{
				if (randomCarTrailRare == null && Values != null)
				{
					randomCarTrailRare = (VehicleTrailRewardConfig)Values.GetEnumItem("600f494c956f0bb4cad82bfa11699334");
				}

				return randomCarTrailRare;
			}
		}

		public static VehicleTrailRewardConfig RandomCarTrailEpic
		{
			get
			{
				if (randomCarTrailEpic == null && Values != null)
				{
					randomCarTrailEpic = (VehicleTrailRewardConfig)Values.GetEnumItem("11a166353478d3b45a3aa33f97ed315e");
				}

				return randomCarTrailEpic;
			}
		}

		public static VehicleTrailRewardConfig RandomCarTrailLegendary
		{
			get
			{
				if (randomCarTrailLegendary == null && Values != null)
				{
					randomCarTrailLegendary = (VehicleTrailRewardConfig)Values.GetEnumItem("4f999decb9ebc9c44a80cedaa3eef246");
				}

				return randomCarTrailLegendary;
			}
		}

		/// <summary>
		/// Its type is referenced by full name from the Scripts namespace; the lookup itself is the
		/// same as for the other shortcuts.
		/// </summary>
		public static Scripts.Metagame.Rewards.Configs.SpinTokenRewardConfig SpinToken
		{
			get
			{
				if (spinToken == null && Values != null)
				{
					spinToken = (Scripts.Metagame.Rewards.Configs.SpinTokenRewardConfig)Values.GetEnumItem("7980b9715ef99264495418f735d95f06");
				}

				return spinToken;
			}
		}

		/// <summary>
		/// Virtual so a subclass can supply a prefab another way; the base getter returns the
		/// serialized field, which is null when no prefab was assigned in the asset.
		/// </summary>
		public virtual RewardVisual RewardVisualPrefab
		{
			get { return rewardVisual; }
		}

		/// <summary>
		/// Protected and empty, since the class is abstract and only subclasses construct it.
		/// </summary>
		protected RewardConfig()
		{
		}
	}
}
