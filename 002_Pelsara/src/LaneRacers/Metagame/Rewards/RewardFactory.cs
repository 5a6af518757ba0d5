/*
 * Builds rewards from a reward type plus a config, amount and either a preselected item or a
 * rarity. Each public overload maps the type to a concrete Reward subclass and passes it to a
 * private generic helper. That helper fills in the shared fields and then calls Initialize, so
 * every reward it returns already has its visual spawned. Chest and any unmapped type come back as
 * null instead of a reward, so callers must check for null.
 */
using System;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Metagame.RewardWheel;
using Pelsara.LaneRacers.Sheets;

namespace Pelsara.LaneRacers.Metagame.Rewards
{
    public class RewardFactory
    {
        /// <summary>
        /// Takes the type from config.RewardType and forwards to the overload that accepts an item.
        /// </summary>
        [Obsolete]
        public Reward GetReward(RewardConfig config, int count, ICollectableConfig preselectedItem = null)
        {
            return GetReward(config.RewardType, config, count, preselectedItem);
        }

        /// <summary>
        /// Maps the type to a subclass and keeps the item the caller preselected; Chest and
        /// unlisted types give null.
        /// </summary>
        public Reward GetReward(RewardTypes type, RewardConfig config, int count, ICollectableConfig preselectedItem = null)
        {
            switch (type)
            {
                // Chests are not built here: the break leads to the final return null.
                case RewardTypes.Chest:
                    break;
                case RewardTypes.Vehicle:
                    return GetReward<VehicleReward>(config, count, preselectedItem);
                case RewardTypes.CustomizationItem:
                    return GetReward<CustomizationItemCardReward>(config, count, preselectedItem);
                case RewardTypes.SoftCurrency:
                    return GetReward<SoftCurrencyReward>(config, count, preselectedItem);
                case RewardTypes.HardCurrency:
                    return GetReward<HardCurrencyReward>(config, count, preselectedItem);
                case RewardTypes.VehicleCard:
                    return GetReward<VehicleCardReward>(config, count, preselectedItem);
                case RewardTypes.VehicleSkinCard:
                    return GetReward<VehicleSkinReward>(config, count, preselectedItem);
                case RewardTypes.VehicleTrailCard:
                    return GetReward<VehicleTrailReward>(config, count, preselectedItem);
                case RewardTypes.SpinToken:
                    return GetReward<SpinTokenReward>(config, count, preselectedItem);
                default:
                    return null;
            }
            return null;
        }

        /// <summary>
        /// Same mapping as the overload above, but the rarity is passed in directly and
        /// PreselectedItem is left unset.
        /// </summary>
        public Reward GetReward(RewardTypes type, RewardConfig config, int count, Rarity rarity)
        {
            switch (type)
            {
                case RewardTypes.Chest:
                    break;
                case RewardTypes.Vehicle:
                    return GetReward<VehicleReward>(config, count, rarity);
                case RewardTypes.CustomizationItem:
                    return GetReward<CustomizationItemCardReward>(config, count, rarity);
                case RewardTypes.SoftCurrency:
                    return GetReward<SoftCurrencyReward>(config, count, rarity);
                case RewardTypes.HardCurrency:
                    return GetReward<HardCurrencyReward>(config, count, rarity);
                case RewardTypes.VehicleCard:
                    return GetReward<VehicleCardReward>(config, count, rarity);
                case RewardTypes.VehicleSkinCard:
                    return GetReward<VehicleSkinReward>(config, count, rarity);
                case RewardTypes.VehicleTrailCard:
                    return GetReward<VehicleTrailReward>(config, count, rarity);
                case RewardTypes.SpinToken:
                    return GetReward<SpinTokenReward>(config, count, rarity);
                default:
                    return null;
            }
            return null;
        }

        /// <summary>
        /// The object initializer runs before Initialize, which matters because subclass Initialize
        /// overrides read PreselectedItem, for example to get a model prefab or a preview texture.
        /// Rarity is copied from the preselected item, or is Rarity.None when there is no item.
        /// </summary>
        private T GetReward<T>(RewardConfig config, int count, ICollectableConfig preselectedItem) where T : Reward, new()
        {
            T reward = new T
            {
                Config = config,
                Value = count,
                PreselectedItem = preselectedItem,
                Rarity = preselectedItem != null ? preselectedItem.Rarity : Rarity.None
            };
            reward.Initialize(config.RewardVisualPrefab);
            return reward;
        }

        /// <summary>
        /// Sets only Config, Value and Rarity, so PreselectedItem stays null on rewards built this
        /// way.
        /// </summary>
        private T GetReward<T>(RewardConfig config, int count, Rarity rarity) where T : Reward, new()
        {
            T reward = new T
            {
                Config = config,
                Value = count,
                Rarity = rarity
            };
            reward.Initialize(config.RewardVisualPrefab);
            return reward;
        }
    }
}
