/*
 * Describes one vehicle as a registered enum item. Static accessors fetch the registered vehicle
 * instances by identifier and cache them. Instance members combine two data sources: the shared
 * VehiclesSheet row for this vehicle (category, rarity, perks, human flag) and a serialized
 * per-level VehicleSheet (stats and displayed values). ApplyConfiguration writes stats into a
 * vehicle's StatsContainer and, for human players only, applies perks gated by level. The level
 * constants tie GetUpgradeType, GetPerk, GetPerkIcon and the reward getters to the same levels, so
 * the upgrade text, icons and rewards agree on what each level grants.
 */
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.Gameplay.Stats;
using Pelsara.LaneRacers.Gameplay.Trail;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.Perks;
using Pelsara.LaneRacers.Sheets;
using Pelsara.LaneRacers.UI.Widgets;
using Pelsara.Localizations;
using System;
using UnityEngine;


namespace Pelsara.LaneRacers.Gameplay
{
	/// <summary>
	/// Acts as both an enum item, so it can be looked up through the registry, and a collectable
	/// config, so it can be previewed, priced as a duplicate and level-locked.
	/// </summary>
	public class VehicleConfig : EnumItem, ICollectableConfig
	{
		/// <summary>
		/// Cached registry lookup. If the registry returns null, nothing is cached and the next
		/// access tries again.
		/// </summary>
		private static VehicleConfigs values;
		public static VehicleConfigs Values 
		{ 
			get 
			{ 
				if(values == null)
				{
					values = (VehicleConfigs)EnumRegistry.GetEnum("0fec306a90a00904c98fc5b98d43fc0c");
				}
				return values; 
			} 
		}
		private static VehicleConfig tutorial;
		public static VehicleConfig Tutorial 
		{ 
			get
			{
				// Each named accessor follows this pattern. It looks the item up only while its
				// cache is null and Values exists, so a failed lookup returns null and is retried
				// on the next access.
				if(tutorial == null && Values != null)
				{
					tutorial = (VehicleConfig)Values.GetEnumItem("3e755e492e8fafb4a8031e0b55a3c5bf");
				}
				return tutorial; 
			} 
		}
		private static VehicleConfig offroad001;
		public static VehicleConfig Offroad001 
		{ 
			get
			{
				if(offroad001 == null && Values != null)
				{
					offroad001 = (VehicleConfig)Values.GetEnumItem("8e877ef40795ecd499a2662ca610f3fc");
				}
				return offroad001; 
			} 
		}
		private static VehicleConfig offroad002;
		public static VehicleConfig Offroad002 
		{ 
			get
			{
				if(offroad002 == null && Values != null)
				{
					offroad002 = (VehicleConfig)Values.GetEnumItem("e681956a4d76d4ff0a5e81480d406d4f");
				}
				return offroad002; 
			} 
		}
		private static VehicleConfig offroad003;
		public static VehicleConfig Offroad003 
		{ 
			get
			{
				if(offroad003 == null && Values != null)
				{
					offroad003 = (VehicleConfig)Values.GetEnumItem("6aa7cea164a014d3381d1b8e4b00792d");
				}
				return offroad003; 
			} 
		}
		private static VehicleConfig racer001;
		public static VehicleConfig Racer001 
		{ 
			get
			{
				if(racer001 == null && Values != null)
				{
					racer001 = (VehicleConfig)Values.GetEnumItem("68fccb44face891428144e5cc5b33c9e");
				}
				return racer001; 
			} 
		}
		private static VehicleConfig racer002;
		public static VehicleConfig Racer002 
		{ 
			get
			{
				if(racer002 == null && Values != null)
				{
					racer002 = (VehicleConfig)Values.GetEnumItem("1784dc72e40e64034b374fc3bfdab2d3");
				}
				return racer002; 
			} 
		}
		private static VehicleConfig racer003;
		public static VehicleConfig Racer003 
		{ 
			get
			{
				if(racer003 == null && Values != null)
				{
					racer003 = (VehicleConfig)Values.GetEnumItem("7709e5cf115c24747b828a35f7c5666b");
				}
				return racer003; 
			} 
		}
		private static VehicleConfig classic001;
		public static VehicleConfig Classic001 
		{ 
			get
			{
				if(classic001 == null && Values != null)
				{
					classic001 = (VehicleConfig)Values.GetEnumItem("cea4a0925c632b44dbca0e4e00e04bc9");
				}
				return classic001; 
			} 
		}
		private static VehicleConfig classic002;
		public static VehicleConfig Classic002 
		{ 
			get
			{
				if(classic002 == null && Values != null)
				{
					classic002 = (VehicleConfig)Values.GetEnumItem("a27cda7d919954a218f920ea0d00451b");
				}
				return classic002; 
			} 
		}
		private static VehicleConfig classic003;
		public static VehicleConfig Classic003 
		{ 
			get
			{
				if(classic003 == null && Values != null)
				{
					classic003 = (VehicleConfig)Values.GetEnumItem("cbeaae7cb6d744117888f51cb3055148");
				}
				return classic003; 
			} 
		}
		private static VehicleConfig classic004;
		public static VehicleConfig Classic004 
		{ 
			get
			{
				if(classic004 == null && Values != null)
				{
					classic004 = (VehicleConfig)Values.GetEnumItem("7d595b0d3da12403a839762a7d7cf64f");
				}
				return classic004; 
			} 
		}
		private static VehicleConfig tutorialPlayer;
		public static VehicleConfig TutorialPlayer 
		{ 
			get
			{
				if(tutorialPlayer == null && Values != null)
				{
					tutorialPlayer = (VehicleConfig)Values.GetEnumItem("021228d3e31761c4c8f389eea5214900");
				}
				return tutorialPlayer; 
			} 
		}

		/// <summary>
		/// Starts as true unless the serialized asset sets it otherwise.
		/// </summary>
		[SerializeField] private bool collectable = true;
		/// <summary>
		/// These three read VehiclesSheet on every access rather than caching, so they always
		/// reflect the current sheet row for this config.
		/// </summary>
		public VehicleType Category { get { return VehiclesSheet.Instance[this].VehicleType; } }
		public Rarity Rarity { get { return VehiclesSheet.Instance[this].Rarity; } }
		public string LocalizationKey { get { return VehiclesSheet.Instance[this].LocalizationKey; } }
		public GameObject ModelPrefab { get { return visualsResource; } }
		public VehicleSkin SkinReward { get { return skinReward; } }
		public TrailConfig TrailReward { get { return trailReward; } }
		public CupID CupRewardId { get { return cupRewardId; } }
		public bool PreviewIfNotOwned { get { return previewIfNotOwned; } }
		/// <summary>
		/// Unlike the other properties these can be set from outside; their values come from
		/// whatever code assigns them.
		/// </summary>
		public LevelLockType LevelLockType{ get; set; }
		public int LevelLock{ get; set; }
		public bool Collectable { get { return collectable; } }

		/// <summary>
		/// These levels mark the non-stat rewards: perks at 1, 5 and 9, the trail at 3 and the skin
		/// at 7. GetUpgradeType uses the same constants, so changing one moves the label and the
		/// reward together.
		/// </summary>
		public const int SKIN_REWARD_LEVEL = 7;
		public const int TRAIL_REWARD_LEVEL = 3;
		public const int PERK_LEVEL_1 = 1, PERK_LEVEL_2 = 5, PERK_LEVEL_3 = 9;
		[SerializeField] private GameObject visualsResource;
		[SerializeField] private VehicleSkin skinReward;
		[SerializeField] private TrailConfig trailReward;
		[SerializeField] private VehicleSheet vehicleSheet;
		[SerializeField] private CupID cupRewardId;
		[SerializeField] private bool previewIfNotOwned;
		/// <summary>
		/// Indexed directly by the vehicle level. A positive entry replaces the rarity-based
		/// duplicate cost, while zero or a negative entry falls back to it.
		/// </summary>
		[SerializeField] private int[] duplicateOverrides;

		public bool IsAIConfig
		{
			get
			{
				// A vehicle with no sheet row is treated as AI, and so is one whose row is not
				// marked HumanPlayer.
				var vehicleRecord = VehiclesSheet.Instance[this];
				if(vehicleRecord != null)
				{
					return !vehicleRecord.HumanPlayer;
				}
				return true;
			}
		}

		/// <summary>
		/// Unity calls OnEnable when the object is loaded or enabled, so unlock information is
		/// looked up as soon as the config becomes available.
		/// </summary>
		private void OnEnable()
		{
			CollectableUtility.FindUnlockInformation(this);
		}

		public void CreatePreview(SnapshotImage snapshot)
		{
			// Snapshot
			snapshot.Load(ModelPrefab, true);
		}

		/// <summary>
		/// With no collectable, the cost is the rarity's level-1 cost. Otherwise the collectable
		/// must be VehicleData, or the cast throws. For example, at level 4 with
		/// duplicateOverrides[4] = 0 the cost is Rarity.GetVehicleDuplicateCost(4), and with
		/// duplicateOverrides[4] = 250 it is 250.
		/// </summary>
		public int GetDuplicateCost(Collectable collectable)
		{
			if(collectable != null)
			{
				VehicleData data = (VehicleData)collectable;
				int overrideCost = duplicateOverrides[data.VehicleLevel];
				if(overrideCost > 0)
				{
					return overrideCost;
				}
				else
				{
					return Rarity.GetVehicleDuplicateCost(data.VehicleLevel);
				}
			}
			else
			{
				return Rarity.GetVehicleDuplicateCost(1);
			}
		}

		/// <summary>
		/// Stats are applied to every vehicle, but perks only to human-driven ones. AI vehicles
		/// therefore get sheet stats plus the AI pickup row and no perks.
		/// </summary>
		public void ApplyConfiguration(Vehicle vehicle, int vehicleLevel, bool isHuman)
		{
			//Configure Stats
			ApplyStats(vehicle, vehicleLevel, isHuman);

			if (isHuman)
			{
				ApplyPerks(vehicle, vehicleLevel);
			}
		}

		/// <summary>
		/// Two vehicle levels share one stats row, because the level is halved and floored. Level 5
		/// gives 2.5, which floors to 2, and levels 2 and 3 both give row 1. The result is clamped
		/// to the sheet's rows, so with 4 rows level 10 gives 5, clamped to 3, and a negative level
		/// gives row 0.
		/// </summary>
		private int GetStatsLevel(int vehicleLevel)
		{
			var level = Mathf.FloorToInt(vehicleLevel / 2f);
			return Mathf.Clamp(level, 0, vehicleSheet.Count - 1);
		}

		/// <summary>
		/// Adds one base stat per StatsType from the selected VehicleSheet row, then the pickup
		/// stats from PickupConfigSheet. TrackBoostAcceleration starts at 0, and the rocket spawn
		/// count (1) and oil slick drop count (3) are fixed here rather than read from a sheet.
		/// </summary>
		public void ApplyStats(Vehicle vehicle, int vehicleLevel, bool isHuman)
		{
			var statsContainer = vehicle.StatsContainer;

			int vehicleStatsLevel = GetStatsLevel(vehicleLevel);
		    statsContainer.AddStats<BaseStat>(StatsType.Acceleration, vehicleSheet[vehicleStatsLevel].Acceleration);
			statsContainer.AddStats<BaseStat>(StatsType.Deceleration, vehicleSheet[vehicleStatsLevel].Deceleration);
			// AddStats returns the stat it added, which lets clamping be switched off for movement
			// speed alone.
			statsContainer.AddStats<BaseStat>(StatsType.MovementSpeed, vehicleSheet[vehicleStatsLevel].StatValueSpeed).IsClamped = false;
			statsContainer.AddStats<BaseStat>(StatsType.CrashRecoveryTime, vehicleSheet[vehicleStatsLevel].CrashRecoveryTime);
			statsContainer.AddStats<BaseStat>(StatsType.NitroBoostCharge, vehicleSheet[vehicleStatsLevel].NitroBoostCapacity);
			statsContainer.AddStats<BaseStat>(StatsType.NitroBoostSpeedBoost, vehicleSheet[vehicleStatsLevel].NitroBoostSpeedBoost);
			statsContainer.AddStats<BaseStat>(StatsType.NitroBoostMinRequiredCharge, vehicleSheet[vehicleStatsLevel].NitroBoostMinRequiredCharge);
			statsContainer.AddStats<BaseStat>(StatsType.NitroBoostAccelerationModifer, vehicleSheet[vehicleStatsLevel].NitroBoostAccelerationModifer);
			statsContainer.AddStats<BaseStat>(StatsType.InvincibilityDuration, vehicleSheet[vehicleStatsLevel].InvincibilityDuration);
			statsContainer.AddStats<BaseStat>(StatsType.TrackBoostValue, vehicleSheet[vehicleStatsLevel].TrackBoostBoostValue);
			statsContainer.AddStats<BaseStat>(StatsType.TrackBoostDuration, vehicleSheet[vehicleStatsLevel].TrackBoostDuration);
			statsContainer.AddStats<BaseStat>(StatsType.TrackBoostNitroBonus, vehicleSheet[vehicleStatsLevel].TrackBoostNitroBonus);
			statsContainer.AddStats<BaseStat>(StatsType.TrackBoostAcceleration, 0);
			statsContainer.AddStats<BaseStat>(StatsType.ObstacleDuration, vehicleSheet[vehicleStatsLevel].ObstacleDuration);
			statsContainer.AddStats<BaseStat>(StatsType.ObstacleSpeedReduction, vehicleSheet[vehicleStatsLevel].ObstacleSpeedReduction);
			statsContainer.AddStats<BaseStat>(StatsType.NitroBoostChargeRate, vehicleSheet[vehicleStatsLevel].NitroBoostRechargeRate);

			// Row 0 of the pickup sheet holds the human values and row 1 the AI values.
			int pickupConfig = (isHuman) ? 0 : 1;
			var record = PickupConfigSheet.Instance[pickupConfig];

			//Configure Pickups
			statsContainer.AddStats<BaseStat>(StatsType.BigHornDuration, record.BigHornDuration);
			statsContainer.AddStats<BaseStat>(StatsType.BigHornRadius, record.BigHornRadius);

			statsContainer.AddStats<BaseStat>(StatsType.AoeStunRadius, record.StunRadius);

			statsContainer.AddStats<BaseStat>(StatsType.RocketSpeed, record.RocketSpeed);
			statsContainer.AddStats<BaseStat>(StatsType.RocketSpawnCount, 1);

			statsContainer.AddStats<BaseStat>(StatsType.StunnedDuration, record.StunnedDuration);
			statsContainer.AddStats<BaseStat>(StatsType.StunnedSlowdownValue, record.StunnedSlowdownValue);
			statsContainer.AddStats<BaseStat>(StatsType.OilslickDuration, record.OilSlickDuration);
			statsContainer.AddStats<BaseStat>(StatsType.OilslickSpeedReduction, record.OilSlickSpeedReduction);
			statsContainer.AddStats<BaseStat>(StatsType.OilSlickDropCount, 3);
			statsContainer.AddStats<BaseStat>(StatsType.RamDuration, record.RamDuration);
			statsContainer.AddStats<BaseStat>(StatsType.RamDistance, record.RamDistance);
			statsContainer.AddStats<BaseStat>(StatsType.RamSpeed, record.RamSpeed);
		}

		/// <summary>
		/// The first perk is applied at any level, even below PERK_LEVEL_1. The second and third
		/// use at-or-above checks, so a level-10 human vehicle gets all three. This is cumulative,
		/// unlike GetPerk, which matches one exact level.
		/// </summary>
		public void ApplyPerks(Vehicle vehicle, int vehicleLevel)
		{
			var record = VehiclesSheet.Instance[this];

			if (record.Perk1Type != null)
			{
				record.Perk1Type.Apply(vehicle);
			}
			if (vehicleLevel >= PERK_LEVEL_2 && record.Perk2Type != null)
			{
				record.Perk2Type.Apply(vehicle);
			}
			if (vehicleLevel >= PERK_LEVEL_3 && record.Perk3Type != null)
			{
				record.Perk3Type.Apply(vehicle);
			}

		}

		/// <summary>
		/// Matches the level exactly. Level 7 returns the skin, while level 8 or any other level
		/// returns null.
		/// </summary>
		public VehicleSkin GetVehicleSkinReward(int vehicleLevel)
		{
			VehicleSkin skin = null;

			if(vehicleLevel == SKIN_REWARD_LEVEL)
			{
				skin = skinReward;
			}

			return skin;
		}

		/// <summary>
		/// Matches the level exactly. Only level 3 returns the trail reward; every other level
		/// returns null.
		/// </summary>
		public TrailConfig GetVehicleTrailReward(int vehicleLevel)
		{
			TrailConfig trail = null;

			if(vehicleLevel == TRAIL_REWARD_LEVEL)
			{
				trail = trailReward;
			}

			return trail;
		}

		/// <summary>
		/// Returns the icon only for the exact perk levels 1, 5 and 9, and only when that slot has
		/// a perk. For example, level 5 gives the second perk's icon and level 6 gives null.
		/// </summary>
		public Texture2D GetPerkIcon(int vehicleLevel)
		{
			Texture2D icon = null;
			var record = VehiclesSheet.Instance[this];

			if (vehicleLevel == PERK_LEVEL_1 && record.Perk1Type != null)
			{
				icon = record.Perk1Type.PerkIcon;
			}
			else if (vehicleLevel == PERK_LEVEL_2 && record.Perk2Type != null)
			{
				icon = record.Perk2Type.PerkIcon;
			}
			else if (vehicleLevel == PERK_LEVEL_3 && record.Perk3Type != null)
			{
				icon = record.Perk3Type.PerkIcon;
			}

			return icon;
		}

		/// <summary>
		/// Uses the same exact-level matching as GetPerkIcon, so the perk and its icon always come
		/// from the same slot.
		/// </summary>
		public Perk GetPerk(int vehicleLevel)
		{
			Perk perk = null;
			var record = VehiclesSheet.Instance[this];

			if (vehicleLevel == PERK_LEVEL_1 && record.Perk1Type != null)
			{
				perk = record.Perk1Type;
			}
			else if (vehicleLevel == PERK_LEVEL_2 && record.Perk2Type != null)
			{
				perk = record.Perk2Type;
			}
			else if (vehicleLevel == PERK_LEVEL_3 && record.Perk3Type != null)
			{
				perk = record.Perk3Type;
			}
			return perk;
		}

		/// <summary>
		/// Always returns three entries in slot order. Slots with no perk are null entries rather
		/// than being left out.
		/// </summary>
		public Perk[] GetPerks()
		{
			var record = VehiclesSheet.Instance[this];
			return new Perk[] { record.Perk1Type, record.Perk2Type, record.Perk3Type };
		}

		/// <summary>
		/// Uses the same row selection as ApplyStats, so the displayed values match the stats
		/// actually applied. For example, level 3 reads row 1.
		/// </summary>
		public int GetPublicSpeedValue(int vehicleLevel)
		{
			return vehicleSheet[GetStatsLevel(vehicleLevel)].StatValueSpeed;
		}

		public int GetPublicNitroValue(int vehicleLevel)
		{
			return vehicleSheet[GetStatsLevel(vehicleLevel)].StatValueNitro;
		}

		public int GetPublicPowerValue(int vehicleLevel)
		{
			return vehicleSheet[GetStatsLevel(vehicleLevel)].StatValuePower;
		}

		/// <summary>
		/// The upgrade text follows GetUpgradeType. Perk levels show the name of the perk unlocked
		/// at that exact level, and any type not listed here gives an empty string.
		/// </summary>
		public string GetLocalizationTypeText(int vehicleLevel)
		{
			UpgradeType type = GetUpgradeType(vehicleLevel);
			switch (type)
			{
				case (UpgradeType.StatBoost):
					return LocalizationKeys.CarStatsBoost.Localized;
				case (UpgradeType.SkinUnlock):
					return LocalizationKeys.CarPaintJob.Localized;
				case (UpgradeType.TrailUnlock):
					return LocalizationKeys.CarTrail.Localized;
				case (UpgradeType.PerkUnlock):
					return GetPerk(vehicleLevel).LocalizedName;
				default:
					return String.Empty;
			}
		}


		/// <summary>
		/// Unity's four-argument Instantiate treats the position as world space, so the model
		/// spawns at the world origin with no rotation, parented under the given transform.
		/// </summary>
		public GameObject InstantiateVisuals(Transform parent)
		{
			return Instantiate(visualsResource, Vector3.zero, Quaternion.identity, parent);
		}

		/// <summary>
		/// Within levels 1 to 10, even levels are stat boosts, matching GetStatsLevel moving to a
		/// new row on each even level. Odd levels hold the perk, trail and skin unlocks. Any level
		/// outside 1 to 10 falls to the default and is reported as a perk unlock.
		/// </summary>
		public static UpgradeType GetUpgradeType(int vehicleLevel)
		{
			switch (vehicleLevel)
			{
				case PERK_LEVEL_1:
					return UpgradeType.PerkUnlock;
				case 2:
					return UpgradeType.StatBoost;
				case TRAIL_REWARD_LEVEL:
					return UpgradeType.TrailUnlock;
				case 4:
					return UpgradeType.StatBoost;
				case PERK_LEVEL_2:
					return UpgradeType.PerkUnlock;
				case 6:
					return UpgradeType.StatBoost;
				case SKIN_REWARD_LEVEL:
					return UpgradeType.SkinUnlock;
				case 8:
					return UpgradeType.StatBoost;
				case PERK_LEVEL_3:
					return UpgradeType.PerkUnlock;
				case 10:
					return UpgradeType.StatBoost;
				default:
					return UpgradeType.PerkUnlock;
			}
		}

		/// <summary>
		/// Maps the Epic, Legendary, Rare and Uncommon rarities to the matching random car-card
		/// reward. Any other rarity returns null.
		/// </summary>
		public Metagame.RewardWheel.RewardConfig GetRandomConfigByRarity()
		{
			if (Rarity == Rarity.Epic)
			{
				return Metagame.RewardWheel.RewardConfig.RandomCarCardEpic;
			}
			else if (Rarity == Rarity.Legendary)
			{
				return Metagame.RewardWheel.RewardConfig.RandomCarCardLegendary;
			}
			else if (Rarity == Rarity.Rare)
			{
				return Metagame.RewardWheel.RewardConfig.RandomCarCardRare;
			}
			else if (Rarity == Rarity.Uncommon)
			{
				return Metagame.RewardWheel.RewardConfig.RandomCarCardUncommon;
			}
			else
			{
				return null;
			}
		}

	}
}
