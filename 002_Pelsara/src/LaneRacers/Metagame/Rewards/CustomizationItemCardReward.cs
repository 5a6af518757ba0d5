/*
 * Grants duplicates of a customization item that CollectableReward picks from all
 * CustomizationItem values. Processing adds the reward's Value as duplicates to the item's saved
 * clothing record, creating the record if needed. It awards rarity-based XP when that record
 * crosses its duplicate target. The remaining overrides read the same record for the selected
 * item.
 */
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.Localizations;
using System.Collections;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Rewards
{
    public class CustomizationItemCardReward : CollectableReward
    {
        public override RewardTypes RewardType => RewardTypes.CustomizationItem;
        /// <summary>
        /// Localized from the selected item's key, so it is only valid after Initialize has made
        /// the selection.
        /// </summary>
        public override string Name => Localization.Localize(this.SelectedReward.LocalizationKey);

        private CustomizationItem SelectedReward => PreselectedItem as CustomizationItem;

        public override void Initialize(UI.RewardVisual prefab)
        {
            base.Initialize(prefab);

            // The base call picks the item first; the card visual then gets that item's model.
            SetSnapShotPrefab(SelectedReward.ModelPrefab);
        }

        public override void Process()
        {
            CharacterClothingData record = playerDataService.PlayerData
                .CharacterClothingCollection.Get(SelectedReward);

            if (record == null)
            {
                record = playerDataService.PlayerData.CharacterClothingCollection
                    .AddItem(SelectedReward);
            }

            // XP is granted only when HasEnoughDuplicates changes across this addition, so a
            // record already at its target earns no further XP.
            bool wasMaxedOut = record.HasEnoughDuplicates();
            record.AddDuplicates(Value);

            if (wasMaxedOut != record.HasEnoughDuplicates())
            {
                AddPlayerXP(record.Item.Rarity.GetCustomizationXpReward());
            }

            playerDataService.SetDirty();
        }

        protected override IEnumerator GetCollectableConfigs()
        {
            // Every CustomizationItem value is a candidate; CalculateWeight filters out the
            // ineligible ones.
            return Enum<CustomizationItem>.Values.GetEnumerator();
        }

        protected override Collectable GetCollectable(ICollectableConfig config)
        {
            return playerDataService.PlayerData.CharacterClothingCollection
                .Get((CustomizationItem)config);
        }

        public override int GetCollectedAmount()
        {
            CharacterClothingData record = playerDataService.PlayerData
                .CharacterClothingCollection.Get(SelectedReward);

            return record.Duplicates.Amount;
        }

        public override int GetMaxToCollect()
        {
            CharacterClothingData record = playerDataService.PlayerData
                .CharacterClothingCollection.Get(SelectedReward);

            return record.GetMaxDuplicates();
        }

        public override bool IsMaxedOut()
        {
            CharacterClothingData record = playerDataService.PlayerData
                .CharacterClothingCollection.Get(SelectedReward);

            return record.State == CollectableState.Unlocked;
        }

        public override string TypeName()
        {
            return LocalizationKeys.RewardCustomizationItem.Localized;
        }
    }
}
