/*
 * Trail card reward: it adds Value duplicates to a preselected trail and grants rarity-based
 * customization XP on the addition that first gives enough duplicates. Every TrailConfig is a
 * candidate with no override of the base weighting. The progress queries read the selected trail's
 * save entry, and the trail counts as maxed out once it is unlocked.
 */
using Pelsara.LaneRacers.Gameplay.Trail;
using Pelsara.LaneRacers.Sheets;
using Pelsara.LaneRacers.UI;
using Pelsara.Localizations;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Rewards
{
    public class VehicleTrailReward : CollectableReward
    {
        public override RewardTypes RewardType { get { return RewardTypes.VehicleTrailCard; } }

        public override string Name { get { return SelectedReward.LocalizationKey.Localize(); } }

        private TrailConfig SelectedReward { get { return PreselectedItem as TrailConfig; } }

        public override void Initialize(RewardVisual prefab)
        {
            base.Initialize(prefab);
            SetPreviewTexture(SelectedReward.PreviewTexture);
        }

        /// <summary>
        /// XP is granted only when HasEnoughDuplicates changes across this addition, so it is paid
        /// once per trail, on the card that crosses the threshold.
        /// </summary>
        public override void Process()
        {
            VehicleTrailData data = playerDataService.PlayerData.VehicleTrailCollection.Get(SelectedReward);
            bool canBeUnlocked = data.HasEnoughDuplicates();
            data.AddDuplicates(Value);
            if (canBeUnlocked != data.HasEnoughDuplicates())
            {
                AddPlayerXP(data.Config.Rarity.GetCustomizationXpReward());
            }
            playerDataService.SetDirty();
        }

        /// <summary>
        /// All TrailConfig values are candidates, and the base weighting decides among them.
        /// </summary>
        protected override System.Collections.IEnumerator GetCollectableConfigs()
        {
            return Pelsara.Framework.Enums.Enum<TrailConfig>.Values.GetEnumerator();
        }

        protected override Collectable GetCollectable(ICollectableConfig config)
        {
            return playerDataService.PlayerData.VehicleTrailCollection.Get((TrailConfig)config);
        }

        public override int GetCollectedAmount()
        {
            VehicleTrailData trailData = playerDataService.PlayerData.VehicleTrailCollection.Get(SelectedReward);
            return trailData.Duplicates.Amount;
        }

        public override int GetMaxToCollect()
        {
            VehicleTrailData trailData = playerDataService.PlayerData.VehicleTrailCollection.Get(SelectedReward);
            return trailData.GetMaxDuplicates();
        }

        public override bool IsMaxedOut()
        {
            VehicleTrailData trailData = playerDataService.PlayerData.VehicleTrailCollection.Get(SelectedReward);
            return trailData.State == CollectableState.Unlocked;
        }

        public override string TypeName()
        {
            return LocalizationKeys.RewardTrailCard.Localized;
        }
    }
}
