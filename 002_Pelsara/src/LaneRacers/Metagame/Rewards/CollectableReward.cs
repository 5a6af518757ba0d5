/*
 * Base for rewards that grant copies of a collectable item. On Initialize it picks one item at
 * random from the subclass's configs, weighted by rarity and by how close the player is to
 * completing that item. It then caps the amount at what can still be collected. Subclasses supply
 * the configs, the saved collectable for each config, and the collected and maximum counts.
 * AddPlayerXP sends experience either through the reward window's animation or straight to the
 * level service.
 */
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.UI;
using Pelsara.LaneRacers.Utility;
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Pelsara.LaneRacers.Metagame.Rewards
{
    public abstract class CollectableReward : Reward
    {
        public abstract int GetCollectedAmount();
        public abstract int GetMaxToCollect();
        public abstract bool IsMaxedOut();
        public abstract string TypeName();
        protected abstract Collectable GetCollectable(ICollectableConfig config);
        protected abstract IEnumerator GetCollectableConfigs();

        public override void Initialize(RewardVisual prefab)
        {
            base.Initialize(prefab);

            // Clamping runs after selection because GetMaxToCollect and GetCollectedAmount, as in
            // CustomizationItemCardReward, read the selected item.
            SelectReward(GetCollectableConfigs());
            ClampRewardValue();
        }

        protected void SetSnapShotPrefab(GameObject prefab)
        {
            CardRewardVisual visual = (CardRewardVisual)Instance;
            // The null check covers an Instance that has not been created.
            if (visual != null)
            {
                visual.SetSnapshotPrefab(prefab);
            }
        }

        protected void SetPreviewTexture(Texture2D texture)
        {
            CardRewardVisual visual = (CardRewardVisual)Instance;
            if (visual != null)
            {
                visual.SetPreviewTexture(texture);
            }
        }

        protected virtual void SelectReward(IEnumerator configs)
        {
            // An item chosen beforehand is kept, and no random pick is made.
            if (PreselectedItem != null)
            {
                return;
            }

            var weightList = new WeightedList<ICollectableConfig>();

            while (configs.MoveNext())
            {
                var config = (ICollectableConfig)configs.Current;
                Collectable collectable = GetCollectable(config);
                int weight = CalculateWeight(config, collectable);

                // A negative weight drops a config entirely; a weight of zero still adds it to the
                // list.
                if(weight >= 0)
                {
                    weightList.Add(config, weight);
                }
            }

            // Thrown when every config was dropped, for instance when all eligible items are
            // already unlocked.
            if(weightList.Count == 0)
            {
                throw new RewardNotFoundException($"Unable to select Vehicle Skin reward for rarity '{Rarity}'");
            }

            PreselectedItem = weightList.SelectRandom();
            // The reward's rarity follows the picked item.
            Rarity = PreselectedItem.Rarity;
        }

        protected virtual void ClampRewardValue()
        {
            // Example: a Value of 5 with a maximum of 10 and 8 already collected becomes 2.
            Value = Mathf.Min(Value, GetMaxToCollect() - GetCollectedAmount());
        }

        protected virtual int CalculateWeight(ICollectableConfig config, Collectable collectable)
        {
            // Items locked behind a vehicle or a cup reward are never offered, and neither are
            // items already unlocked. Items of another rarity get weight 0; matching ones get 1
            // plus a duplicate bonus.
            if(config.LevelLockType == LevelLockType.Vehicle
                || config.LevelLockType == LevelLockType.CupReward)
            {
                return -1;
            }
            if(collectable != null && collectable.State == CollectableState.Unlocked)
            {
                return -1;
            }
            if(config.Rarity != Rarity)
            {
                return 0;
            }

            int weight = 1;
            int weightDuplicates = CalculateDuplicateWeight(collectable);
            weight += weightDuplicates;

            return weight;
        }

        protected virtual int CalculateDuplicateWeight(Collectable collectable)
        {
            if(collectable != null)
            {
                int duplicates = collectable.Duplicates.Amount;
                int maxDuplicates = collectable.GetMaxDuplicates();
                // Example: 9 of 10 duplicates is 0.9 and adds 3, 8 of 10 adds 2, and 7 of 10 adds
                // 1. Below 0.7, or with no saved collectable, it adds 0.
                float percentOf = (float)duplicates / maxDuplicates;

                if(percentOf >= 0.9f) { return 3; }
                if(percentOf >= 0.8f) { return 2; }
                if(percentOf >= 0.7f) { return 1; }
            }

            return 0;
        }

        protected void AddPlayerXP(int amount)
        {
            // While the reward window is shown, XP is added with an animation starting at its
            // floating XP icon. Otherwise it goes through IncreasePlayerXp, which can open the
            // level-up window, and the save is marked dirty.
            if(PresentRewardWindow.IsPresented)
            {
                playerDataService.PlayerData.PlayerXp.AnimatedAddAmount(amount, PresentRewardWindow.FloatingXpIconStartTransform.gameObject);
            }
            else
            {
                playerLevelService.IncreasePlayerXp(amount);
                playerDataService.SetDirty();
            }
        }
    }
}
