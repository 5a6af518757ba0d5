/*
 * Works out how a collectable config is gated and writes that onto the config. The order is cup
 * reward first, then a vehicle level reward for skins and trails, and otherwise none. The first
 * match wins, so a skin with a cup reward id is marked as a cup reward even if a vehicle also
 * grants it.
 */
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Trail;
namespace Pelsara.LaneRacers.Metagame
{
	public static class CollectableUtility
	{
		public static void FindUnlockInformation(ICollectableConfig config)
		{
			if (FindCupRewardData(config)) return;              //Cup Rewards
			if (config is VehicleSkin && FindVehicleLevelUnlockData((VehicleSkin) config)) return;
			if (config is TrailConfig && FindVehicleLevelUnlockData((TrailConfig) config)) return;
			config.LevelLockType = LevelLockType.None;  //Else not locked
		}

		private static bool FindCupRewardData(ICollectableConfig config)
		{
			// Any non-null CupRewardId counts, including an empty string.
			if (config.CupRewardId == null) return false;
			config.LevelLockType = LevelLockType.CupReward;
			return true;
		}

		private static bool FindVehicleLevelUnlockData(VehicleSkin config)
		{
			VehicleConfigs vehicles = GetVehicleConfigsInstance();
			// Stops at the first vehicle whose skin reward is this config and gives it the shared
			// skin reward level.
			for (int i = 0, n = vehicles.Count; i < n; i++)
			{
				VehicleConfig vehicle = vehicles[i];
				if (vehicle.SkinReward != config) continue;
				config.LevelLock = VehicleConfig.SKIN_REWARD_LEVEL;
				config.LevelLockType = LevelLockType.Vehicle;
				return true;
			}
			return false;
		}

		private static bool FindVehicleLevelUnlockData(TrailConfig config)
		{
			VehicleConfigs vehicles = GetVehicleConfigsInstance();
			for (int i = 0, n = vehicles.Count; i < n; i++)
			{
				VehicleConfig vehicle = vehicles[i];
				// The same scan as for skins, but matching the trail reward and using the trail
				// reward level.
				if (vehicle.TrailReward != config) continue;
				config.LevelLock = VehicleConfig.TRAIL_REWARD_LEVEL;
				config.LevelLockType = LevelLockType.Vehicle;
				return true;
			}
			return false;
		}

		private static VehicleConfigs GetVehicleConfigsInstance()
		{
			// Looks up the registered VehicleConfigs list by type; the cast assumes the registry
			// holds that type.
			return (VehicleConfigs) Framework.Enums.EnumRegistry.GetEnum(typeof(VehicleConfigs));
		}
	}
}
