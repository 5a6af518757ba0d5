/*
 * Skin card reward: it adds Value duplicates to a preselected vehicle skin and grants
 * customization XP once, on the addition that makes the skin unlockable. Its hooks list every
 * VehicleSkin as a candidate, read the skin's save data, and leave out skins tied to a single
 * vehicle. The progress queries read the save entry of the selected skin.
 */
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Sheets;
using Pelsara.LaneRacers.UI;
using Pelsara.Localizations;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Rewards
{
    public class VehicleSkinReward : CollectableReward
    {
        public override RewardTypes RewardType { get { return RewardTypes.VehicleSkinCard; } }

        public override string Name { get { return SelectedReward.LocalizationKey.Localize(); } }

        private VehicleSkin SelectedReward { get { return PreselectedItem as VehicleSkin; } }

        /// <summary>
        /// The base visual is spawned first, then the skin's preview texture is shown on it.
        /// </summary>
        public override void Initialize(RewardVisual prefab)
        {
            base.Initialize(prefab);
            SetPreviewTexture(SelectedReward.GetPreviewTexture());
        }

        /// <summary>
        /// The state is recorded before duplicates are added, so XP is given only when the addition
        /// crosses the threshold. Example: the skin needs 10, the player has 8 and Value is 3, so
        /// the check goes from false to true and XP is granted once. Later cards leave it true and
        /// grant nothing.
        /// </summary>
        public override void Process()
        {
            VehicleSkinData data = playerDataService.PlayerData.VehicleSkinCollection.Get(SelectedReward);
            bool canBeUnlocked = data.HasEnoughDuplicates();
            data.AddDuplicates(Value);
            if (canBeUnlocked != data.HasEnoughDuplicates())
            {
                AddPlayerXP(data.Skin.Rarity.GetCustomizationXpReward());
            }
            playerDataService.SetDirty();
        }

        /// <summary>
        /// A skin that lists exactly one vehicle gets -1; all others use the base weighting.
        /// </summary>
        protected override int CalculateWeight(ICollectableConfig config, Collectable collectable)
        {
            VehicleSkin vehicleSkin = config as VehicleSkin;
            if (vehicleSkin.Vehicles.Length == 1)
            {
                return -1;
            }
            return base.CalculateWeight(config, collectable);
        }

        protected override System.Collections.IEnumerator GetCollectableConfigs()
        {
            return Pelsara.Framework.Enums.Enum<VehicleSkin>.Values.GetEnumerator();
        }

        protected override Collectable GetCollectable(ICollectableConfig config)
        {
            return playerDataService.PlayerData.VehicleSkinCollection.Get((VehicleSkin)config);
        }

        public override int GetCollectedAmount()
        {
            VehicleSkinData vehicleData = playerDataService.PlayerData.VehicleSkinCollection.Get(SelectedReward);
            return vehicleData.Duplicates.Amount;
        }

        public override int GetMaxToCollect()
        {
            VehicleSkinData vehicleData = playerDataService.PlayerData.VehicleSkinCollection.Get(SelectedReward);
            return vehicleData.GetMaxDuplicates();
        }

        /// <summary>
        /// Maxed out means the skin's state is Unlocked.
        /// </summary>
        public override bool IsMaxedOut()
        {
            VehicleSkinData vehicleData = playerDataService.PlayerData.VehicleSkinCollection.Get(SelectedReward);
            return vehicleData.State == CollectableState.Unlocked;
        }

        public override string TypeName()
        {
            return LocalizationKeys.RewardSkinCard.Localized;
        }
    }
}
