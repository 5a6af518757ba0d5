/*
 * Turns a daily-deals sheet record into a shop item whose rewards are rebuilt from a stored
 * snapshot. The constructor reads ShopItem's key-based rewards once and copies each reward's type,
 * config, amount and preselected item into cachedData. The Rewards property later asks
 * RewardFactory to rebuild rewards from that snapshot and caches the result. The title and the
 * unlock check work on those rebuilt rewards, while the price is always formatted in the required
 * currency.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Sheets;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.Metagame.RewardWheel;
using Pelsara.LaneRacers.Sheets;
using Pelsara.LaneRacers.Store;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Pelsara.Localizations;

namespace Pelsara.LaneRacers.Shop
{
    public class DailyDealsShopItem : ShopItem
    {
        public DailyDealsConfig Type { get; private set; }
        public bool AlreadyPurchased { get; private set; }

        /// <summary>
        /// Filled once by CacheData during construction and read by Rewards to rebuild reward
        /// objects.
        /// </summary>
        [SerializeField] private List<DailyDealsData> cachedData;
        private ServiceReference<RewardFactory> rewardFactoryReference = new ServiceReference<RewardFactory>();
        /// <summary>
        /// Starts empty, so the first Rewards read builds from cachedData instead of returning this
        /// list.
        /// </summary>
        private List<Reward> rewards = new List<Reward>();

        public override List<Reward> Rewards
        {
            get
            {
                if (rewards == null)
                {
                    rewards = new List<Reward>();
                }

                // An empty list counts as not built, so with an empty snapshot every read reruns
                // the loop and returns an empty list.
                if (rewards.Count != 0)
                {
                    return rewards;
                }

                // Without a snapshot, falls back to ShopItem's key-based rewards and leaves the
                // local list empty.
                if (cachedData == null)
                {
                    return base.Rewards;
                }

                // Each snapshot entry becomes a new reward from RewardFactory, in the same order;
                // e.g. two entries give two rewards, which are kept for later reads.
                for (int i = 0; i < cachedData.Count; i++)
                {
                    var data = cachedData[i];
                    rewards.Add(rewardFactoryReference.Reference.GetReward(data.RewardType, data.Config, data.Amount, data.PreselectedItem));
                }

                return rewards;
            }
        }

        public DailyDealsShopItem(ShopDailyDealsRecord record)
            : base(record.ID, record.ProductConfig, record.Reward, record.RequiredCurrency, record.Price)
        {
            Type = record.Type;
            // Must run after the base constructor has set RewardsKey, because CacheData reads
            // base.Rewards, which looks rewards up by that key.
            CacheData();
        }

        private void CacheData()
        {
            List<Reward> rewards = base.Rewards;

            List<DailyDealsData> data = new List<DailyDealsData>();

            for (int i = 0; i < rewards.Count; i++)
            {
                var reward = rewards[i];

                data.Add(new DailyDealsData
                {
                    Amount = reward.Value,
                    Config = reward.Config,
                    PreselectedItem = reward.PreselectedItem,
                    RewardType = reward.RewardType
                });
            }

            cachedData = data;
        }

        /// <summary>
        /// One-way flag: nothing in this class clears it.
        /// </summary>
        public void SetPurchased()
        {
            AlreadyPurchased = true;
        }

        /// <summary>
        /// Reads the Rewards property, so the rewards are built from the snapshot if needed;
        /// an empty list makes First throw.
        /// </summary>
        public override string GetLocalizedTitle()
        {
            return LocalizationKeys.ShopCards.FormatLocalized(Rewards.First().Name);
        }

        /// <summary>
        /// Always formats Price with the required currency's amount key, skipping the free label
        /// and store price string that ShopItem uses.
        /// </summary>
        public override string GetLocalizedPrice()
        {
            return RequiredCurrency.AmountLocalizationKey.FormatLocalized(Price);
        }

        /// <summary>
        /// Returns true as soon as any collectable reward reports it is maxed out. Other reward
        /// kinds are skipped, and an empty list gives false.
        /// </summary>
        public bool AreRewardsUnlocked()
        {
            List<Reward> currentRewards = Rewards;

            for (int i = 0; i < currentRewards.Count; i++)
            {
                var reward = currentRewards[i] as CollectableReward;

                if (reward == null)
                {
                    continue;
                }

                if (reward.IsMaxedOut())
                {
                    return true;
                }
            }

            return false;
        }
    }
}
