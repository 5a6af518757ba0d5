/*
 * Holds the reward table as an asset loaded from Resources, indexes its rows by ID, and turns one
 * row into a list of Reward objects. Code reaches RewardsSheet through the lazily loaded Instance.
 * OnEnable fills the ID dictionary from the inherited records list, and the indexer and the static
 * Get helpers read from that dictionary. Each RewardsRecord mirrors one row, with its fields bound
 * to named columns. GetRewards asks the RewardFactory service for a reward for each positive
 * currency amount, for each listed item, vehicle or skin, and for each positive rarity count, in a
 * fixed order.
 */
using System.Collections.Generic;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Sheets;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.RewardWheel;
using Pelsara.LaneRacers.Metagame.Rewards;
using UnityEngine;

namespace Pelsara.LaneRacers.Sheets
{
    /// <summary>
    /// Can be created from the asset menu. For Instance to find it, the asset must sit in a
    /// Resources folder under the name RewardsSheet.
    /// </summary>
    [CreateAssetMenu(fileName = nameof(RewardsSheet), menuName = "Sheets/" + nameof(RewardsSheet))]
    [System.Serializable]
    public class RewardsSheet : Sheet<RewardsRecord>
    {
        /// <summary>
        /// When this is set, WorksheetName returns worksheetName instead of the default, and the
        /// attribute on that field ties its inspector visibility to this toggle.
        /// </summary>
        [SerializeField]
        private bool overrideWorksheetName = false;

        [SerializeField, HideIf("overrideWorksheetName", false)]
        private string worksheetName;

        public override string DocumentUrl => "https://sheets.example/d/rewards-document/edit#gid=0";

        /// <summary>
        /// Example: with the toggle off the result is always Rewards, whatever worksheetName holds.
        /// </summary>
        public override string WorksheetName => overrideWorksheetName ? worksheetName : "Rewards";

        /// <summary>
        /// Reports false, unlike SettingsSheet, which reports true.
        /// </summary>
        public override bool IsTransposed => false;

        private static RewardsSheet instance;

        /// <summary>
        /// Loads the asset on first access and caches it in the static field. If the load fails, it
        /// logs, returns null and leaves instance null, so the next access tries the load again;
        /// the static Get helpers then fail when they index the null result.
        /// </summary>
        public static RewardsSheet Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load<RewardsSheet>(nameof(RewardsSheet));
                    if (instance == null)
                    {
                        Debug.LogError($"There is no {nameof(RewardsSheet)} asset! Or it is not located in resources");
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Lookup from ID to record that exists only at runtime; it is built in OnEnable and not
        /// saved with the asset.
        /// </summary>
        [System.NonSerialized]
        private readonly Dictionary<string, RewardsRecord> cacheKeyToRecord = new Dictionary<string, RewardsRecord>();

        /// <summary>
        /// Fills the lookup from the inherited records list. On a duplicate ID the first record
        /// keeps the key and each later one is logged and skipped; for example, IDs A, B, A give
        /// two entries, and A maps to the first record.
        /// </summary>
        private void OnEnable()
        {
            for (int i = 0; i < records.Count; i++)
            {
                if (cacheKeyToRecord.ContainsKey(records[i].ID))
                {
                    Debug.LogError("ID is not a primary key as there are multiple records with the same value");
                    continue;
                }

                cacheKeyToRecord.Add(records[i].ID, records[i]);
            }
        }

        /// <summary>
        /// Returns the record for an ID, or logs and returns null when the ID is absent, so callers
        /// that may pass unknown keys should check ContainsKey first.
        /// </summary>
        public RewardsRecord this[string key]
        {
            get
            {
                if (cacheKeyToRecord.TryGetValue(key, out RewardsRecord value))
                {
                    return value;
                }

                Debug.LogErrorFormat("Item named '{0}' has no data in the RewardsSheet sheet", key);
                return null;
            }
        }

        public bool ContainsKey(string key) => cacheKeyToRecord.ContainsKey(key);

        /// <summary>
        /// Each static helper reads one field of the named record through Instance and the indexer.
        /// An unknown key makes the indexer return null, so the member access throws after the
        /// error has been logged.
        /// </summary>
        public static bool GetIsChest(string key) => Instance[key].IsChest;

        public static int GetSoftCurrency(string key) => Instance[key].SoftCurrency;

        public static int GetHardCurrency(string key) => Instance[key].HardCurrency;

        public static CustomizationItem[] GetCustomizationItems(string key) => Instance[key].CustomizationItems;

        public static int[] GetCustomizationItemAmounts(string key) => Instance[key].CustomizationItemAmounts;

        public static VehicleConfig[] GetVehicles(string key) => Instance[key].Vehicles;

        public static int[] GetVehicleAmounts(string key) => Instance[key].VehicleAmounts;

        public static VehicleSkin[] GetSkins(string key) => Instance[key].Skins;

        public static int[] GetSkinAmounts(string key) => Instance[key].SkinAmounts;

        public static int GetCarCardUncommon(string key) => Instance[key].CarCardUncommon;

        public static int GetCarCardRare(string key) => Instance[key].CarCardRare;

        public static int GetCarCardEpic(string key) => Instance[key].CarCardEpic;

        public static int GetCarCardLegendary(string key) => Instance[key].CarCardLegendary;

        public static int GetCustomizationItemUncommon(string key) => Instance[key].CustomizationItemUncommon;

        public static int GetCustomizationItemRare(string key) => Instance[key].CustomizationItemRare;

        public static int GetCustomizationItemEpic(string key) => Instance[key].CustomizationItemEpic;

        public static int GetCustomizationItemLegendary(string key) => Instance[key].CustomizationItemLegendary;

        public static int GetCarSkinUncommon(string key) => Instance[key].CarSkinUncommon;

        public static int GetCarSkinRare(string key) => Instance[key].CarSkinRare;

        public static int GetCarSkinEpic(string key) => Instance[key].CarSkinEpic;

        public static int GetCarSkinLegendary(string key) => Instance[key].CarSkinLegendary;

        public static int GetCarTrailUncommon(string key) => Instance[key].CarTrailUncommon;

        public static int GetCarTrailRare(string key) => Instance[key].CarTrailRare;

        public static int GetCarTrailEpic(string key) => Instance[key].CarTrailEpic;

        public static int GetCarTrailLegendary(string key) => Instance[key].CarTrailLegendary;
    }

    /// <summary>
    /// One row of the rewards worksheet. Each serialized field is bound to the column named in its
    /// Column attribute and is exposed read-only.
    /// </summary>
    [System.Serializable]
    public class RewardsRecord
    {
        [SerializeField, Column(Name = "ID")]
        private string iD;

        public string ID => iD;

        [SerializeField, Column(Name = "Is Chest")]
        private bool isChest;

        public bool IsChest => isChest;

        [SerializeField, Column(Name = "Soft Currency")]
        private int softCurrency;

        public int SoftCurrency => softCurrency;

        [SerializeField, Column(Name = "Hard Currency")]
        private int hardCurrency;

        public int HardCurrency => hardCurrency;

        /// <summary>
        /// The three item arrays pair by index with their amount arrays. For example, items [x, y]
        /// with amounts [1, 5] give rewards with amounts 1 and 5. An amount array shorter than its
        /// item array makes GetRewards throw an index error. All six arrays start out empty rather
        /// than null.
        /// </summary>
        [SerializeField, Column(Name = "Customization Items")]
        private CustomizationItem[] customizationItems = new CustomizationItem[] { };

        public CustomizationItem[] CustomizationItems => customizationItems;

        [SerializeField, Column(Name = "Customization Item Amounts")]
        private int[] customizationItemAmounts = new int[] { };

        public int[] CustomizationItemAmounts => customizationItemAmounts;

        [SerializeField, Column(Name = "Vehicles")]
        private VehicleConfig[] vehicles = new VehicleConfig[] { };

        public VehicleConfig[] Vehicles => vehicles;

        [SerializeField, Column(Name = "Vehicle Amounts")]
        private int[] vehicleAmounts = new int[] { };

        public int[] VehicleAmounts => vehicleAmounts;

        [SerializeField, Column(Name = "Skins")]
        private VehicleSkin[] skins = new VehicleSkin[] { };

        public VehicleSkin[] Skins => skins;

        [SerializeField, Column(Name = "Skin Amounts")]
        private int[] skinAmounts = new int[] { };

        public int[] SkinAmounts => skinAmounts;

        /// <summary>
        /// Rarity counts. GetRewards turns each positive value into one reward built from the
        /// matching RewardConfig and Rarity, with this value as the amount; zero or negative values
        /// add nothing.
        /// </summary>
        [SerializeField, Column(Name = "Car Card Uncommon")]
        private int carCardUncommon;

        public int CarCardUncommon => carCardUncommon;

        [SerializeField, Column(Name = "Car Card Rare")]
        private int carCardRare;

        public int CarCardRare => carCardRare;

        [SerializeField, Column(Name = "Car Card Epic")]
        private int carCardEpic;

        public int CarCardEpic => carCardEpic;

        [SerializeField, Column(Name = "Car Card Legendary")]
        private int carCardLegendary;

        public int CarCardLegendary => carCardLegendary;

        [SerializeField, Column(Name = "Customization Item Uncommon")]
        private int customizationItemUncommon;

        public int CustomizationItemUncommon => customizationItemUncommon;

        [SerializeField, Column(Name = "Customization Item Rare")]
        private int customizationItemRare;

        public int CustomizationItemRare => customizationItemRare;

        [SerializeField, Column(Name = "Customization Item Epic")]
        private int customizationItemEpic;

        public int CustomizationItemEpic => customizationItemEpic;

        [SerializeField, Column(Name = "Customization Item Legendary")]
        private int customizationItemLegendary;

        public int CustomizationItemLegendary => customizationItemLegendary;

        [SerializeField, Column(Name = "Car Skin Uncommon")]
        private int carSkinUncommon;

        public int CarSkinUncommon => carSkinUncommon;

        [SerializeField, Column(Name = "Car Skin Rare")]
        private int carSkinRare;

        public int CarSkinRare => carSkinRare;

        [SerializeField, Column(Name = "Car Skin Epic")]
        private int carSkinEpic;

        public int CarSkinEpic => carSkinEpic;

        [SerializeField, Column(Name = "Car Skin Legendary")]
        private int carSkinLegendary;

        public int CarSkinLegendary => carSkinLegendary;

        [SerializeField, Column(Name = "Car Trail Uncommon")]
        private int carTrailUncommon;

        public int CarTrailUncommon => carTrailUncommon;

        [SerializeField, Column(Name = "Car Trail Rare")]
        private int carTrailRare;

        public int CarTrailRare => carTrailRare;

        [SerializeField, Column(Name = "Car Trail Epic")]
        private int carTrailEpic;

        public int CarTrailEpic => carTrailEpic;

        [SerializeField, Column(Name = "Car Trail Legendary")]
        private int carTrailLegendary;

        public int CarTrailLegendary => carTrailLegendary;

        /// <summary>
        /// Working list for the current GetRewards call. AddReward appends to it, so it must be
        /// assigned before AddReward runs.
        /// </summary>
        private List<Reward> rewards;

        /// <summary>
        /// Handle to the RewardFactory service. Its Reference is read while rewards are built, so
        /// the factory must be available to the service locator by then.
        /// </summary>
        private ServiceReference<RewardFactory> rewardFactoryServiceReference = new ServiceReference<RewardFactory>();

        /// <summary>
        /// Builds a new list on each call, in this order: hard currency, soft currency, the listed
        /// customization items, vehicles and skins, then the rarity counts for car cards,
        /// customization items, car skins and trails, each from Uncommon to Legendary. The returned
        /// list is the same object the record keeps in rewards until the next call replaces it.
        /// </summary>
        public List<Reward> GetRewards()
        {
            rewards = new List<Reward>();
            var rewardFactory = rewardFactoryServiceReference.Reference;

            // Currency is added only for positive amounts and uses the high-amount configs. Unlike
            // in AddReward, an exception from the factory here is not caught.
            if (hardCurrency > 0)
            {
                rewards.Add(rewardFactory.GetReward(RewardTypes.HardCurrency, RewardConfig.HardCurrencyHighAmount, hardCurrency));
            }

            if (softCurrency > 0)
            {
                rewards.Add(rewardFactory.GetReward(RewardTypes.SoftCurrency, RewardConfig.SoftCurrencyHighAmount, softCurrency));
            }

            // Listed entries are added whatever their amount, including zero. The config comes
            // from each entry's own GetRandomConfigByRarity.
            for (int i = 0; i < customizationItems.Length; i++)
            {
                var customizationItem = customizationItems[i];
                var config = customizationItem.GetRandomConfigByRarity();
                var amount = customizationItemAmounts[i];

                rewards.Add(rewardFactory.GetReward(RewardTypes.CustomizationItem, config, amount, customizationItem));
            }

            for (int i = 0; i < vehicles.Length; i++)
            {
                var vehicle = vehicles[i];
                var config = vehicle.GetRandomConfigByRarity();
                var amount = vehicleAmounts[i];

                rewards.Add(rewardFactory.GetReward(RewardTypes.VehicleCard, config, amount, vehicle));
            }

            for (int i = 0; i < skins.Length; i++)
            {
                var skin = skins[i];
                var config = skin.GetRandomConfigByRarity();
                var amount = skinAmounts[i];

                rewards.Add(rewardFactory.GetReward(RewardTypes.VehicleSkinCard, config, amount, skin));
            }

            // Example: carCardRare = 3 and carCardEpic = 0 add one VehicleCard reward with
            // RandomCarCardRare, amount 3 and Rarity.Rare, and nothing for Epic.
            AddReward(RewardTypes.VehicleCard, carCardUncommon, RewardConfig.RandomCarCardUncommon, Rarity.Uncommon);
            AddReward(RewardTypes.VehicleCard, carCardRare, RewardConfig.RandomCarCardRare, Rarity.Rare);
            AddReward(RewardTypes.VehicleCard, carCardEpic, RewardConfig.RandomCarCardEpic, Rarity.Epic);
            AddReward(RewardTypes.VehicleCard, carCardLegendary, RewardConfig.RandomCarCardLegendary, Rarity.Legendary);

            AddReward(RewardTypes.CustomizationItem, customizationItemUncommon, RewardConfig.RandomCustomizationItemUncommon, Rarity.Uncommon);
            AddReward(RewardTypes.CustomizationItem, customizationItemRare, RewardConfig.RandomCustomizationItemRare, Rarity.Rare);
            AddReward(RewardTypes.CustomizationItem, customizationItemEpic, RewardConfig.RandomCustomizationItemEpic, Rarity.Epic);
            AddReward(RewardTypes.CustomizationItem, customizationItemLegendary, RewardConfig.RandomCustomizationItemLegendary, Rarity.Legendary);

            AddReward(RewardTypes.VehicleSkinCard, carSkinUncommon, RewardConfig.RandomCarSkinUncommon, Rarity.Uncommon);
            AddReward(RewardTypes.VehicleSkinCard, carSkinRare, RewardConfig.RandomCarSkinRare, Rarity.Rare);
            AddReward(RewardTypes.VehicleSkinCard, carSkinEpic, RewardConfig.RandomCarSkinEpic, Rarity.Epic);
            AddReward(RewardTypes.VehicleSkinCard, carSkinLegendary, RewardConfig.RandomCarSkinLegendary, Rarity.Legendary);

            AddReward(RewardTypes.VehicleTrailCard, carTrailUncommon, RewardConfig.RandomCarTrailUncommon, Rarity.Uncommon);
            AddReward(RewardTypes.VehicleTrailCard, carTrailRare, RewardConfig.RandomCarTrailRare, Rarity.Rare);
            AddReward(RewardTypes.VehicleTrailCard, carTrailEpic, RewardConfig.RandomCarTrailEpic, Rarity.Epic);
            AddReward(RewardTypes.VehicleTrailCard, carTrailLegendary, RewardConfig.RandomCarTrailLegendary, Rarity.Legendary);

            return rewards;
        }

        /// <summary>
        /// Adds one rarity-based reward when amount is positive. A RewardNotFoundException is
        /// logged and swallowed, so a missing factory entry skips only that reward and the rest of
        /// the list still gets built; other exceptions still propagate.
        /// </summary>
        private void AddReward(RewardTypes type, int amount, RewardConfig config, Rarity rarity)
        {
            if (amount <= 0)
            {
                return;
            }

            try
            {
                rewards.Add(rewardFactoryServiceReference.Reference.GetReward(type, config, amount, rarity));
            }
            catch (RewardNotFoundException rewardException)
            {
                Debug.LogException(rewardException);
            }
        }
    }
}
