/*
 * Vehicle card reward: it adds Value duplicate cards to a preselected vehicle in the player's
 * collection. It also supplies the hooks that CollectableReward uses to weight candidate vehicles,
 * to list them, to find their save data and to limit the amount. The progress queries all read the
 * save entry of the selected vehicle, and a vehicle counts as maxed out when it reaches max level
 * rather than when it is unlocked.
 */
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Sheets;
using Pelsara.LaneRacers.UI;
using Pelsara.Localizations;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Rewards
{
    public class VehicleCardReward : CollectableReward
    {
        public override RewardTypes RewardType { get { return RewardTypes.VehicleCard; } }

        public override string Name { get { return SelectedReward.LocalizationKey.Localize(); } }

        /// <summary>
        /// Null when PreselectedItem is missing or is not a VehicleConfig.
        /// </summary>
        private VehicleConfig SelectedReward { get { return PreselectedItem as VehicleConfig; } }

        /// <summary>
        /// The base visual is spawned first, and then the vehicle's model prefab is supplied for
        /// the card snapshot.
        /// </summary>
        public override void Initialize(RewardVisual prefab)
        {
            base.Initialize(prefab);
            SetSnapShotPrefab(SelectedReward.ModelPrefab);
        }

        /// <summary>
        /// The base clamp is applied only when the vehicle is one level below MAX_VEHICLE_LEVEL; at
        /// any other level Value is left as it is.
        /// </summary>
        protected override void ClampRewardValue()
        {
            VehicleData data = playerDataService.PlayerData.VehicleCollection.Get(SelectedReward);
            if (data.VehicleLevel == VehicleData.MAX_VEHICLE_LEVEL - 1)
            {
                base.ClampRewardValue();
            }
        }

        public override void Process()
        {
            // With no selected vehicle nothing is granted and the save data is not marked dirty.
            if (SelectedReward == null)
            {
                return;
            }
            playerDataService.PlayerData.VehicleCollection.Get(SelectedReward).AddDuplicates(Value);
            playerDataService.SetDirty();
        }

        /// <summary>
        /// Gives -1 for a cup-reward vehicle that is not yet unlocked, for a non-collectable
        /// vehicle, and for a vehicle at max level. Any other vehicle gets 1 plus its duplicate
        /// weight, so its weight is at least 1 whenever the duplicate weight is not negative.
        /// </summary>
        protected override int CalculateWeight(ICollectableConfig config, Collectable collectable)
        {
            VehicleData data = (VehicleData)collectable;
            if (config.LevelLockType == LevelLockType.CupReward && data.State != CollectableState.Unlocked)
            {
                return -1;
            }

            VehicleConfig vehicleConfig = (VehicleConfig)config;
            if (!vehicleConfig.Collectable)
            {
                return -1;
            }
            
            if (data.IsMaxLevel())
            {
                return -1;
            }

            int duplicateWeight = CalculateDuplicateWeight(collectable);

            return 1 + duplicateWeight;
        }

        /// <summary>
        /// Every VehicleConfig value is offered as a candidate, and CalculateWeight filters them.
        /// </summary>
        protected override System.Collections.IEnumerator GetCollectableConfigs()
        {
            return Pelsara.Framework.Enums.Enum<VehicleConfig>.Values.GetEnumerator();
        }

        protected override Collectable GetCollectable(ICollectableConfig config)
        {
            return playerDataService.PlayerData.VehicleCollection.Get((VehicleConfig)config);
        }

        public override int GetCollectedAmount()
        {
            VehicleData vehicleData = playerDataService.PlayerData.VehicleCollection.Get(SelectedReward);
            return vehicleData.Duplicates.Amount;
        }

        public override int GetMaxToCollect()
        {
            VehicleData vehicleData = playerDataService.PlayerData.VehicleCollection.Get(SelectedReward);
            return vehicleData.GetMaxDuplicates();
        }

        /// <summary>
        /// Maxed out means max level, not an unlocked state as with skins and trails.
        /// </summary>
        public override bool IsMaxedOut()
        {
            VehicleData vehicleData = playerDataService.PlayerData.VehicleCollection.Get(SelectedReward);
            return vehicleData.IsMaxLevel();
        }

        public int GetVehicleLevel()
        {
            VehicleData vehicleData = playerDataService.PlayerData.VehicleCollection.Get(SelectedReward);
            return vehicleData.VehicleLevel;
        }

        public override string TypeName()
        {
            return LocalizationKeys.RewardCarCard.Localized;
        }
    }
}
