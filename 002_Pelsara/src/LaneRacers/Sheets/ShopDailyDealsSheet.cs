/*
 * Stores the shop's daily deal rows as a sheet asset loaded from Resources and lets code look up a
 * deal by ID. Instance loads the asset once, and OnEnable indexes the inherited records by ID into
 * a runtime dictionary. The indexer and the static Get helpers each read a single field of a row.
 * Each ShopDailyDealsRecord binds its fields to named worksheet columns.
 */
using System.Collections.Generic;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Sheets;
using Pelsara.LaneRacers.Shop;
using Pelsara.LaneRacers.Store;
using UnityEngine;

namespace Pelsara.LaneRacers.Sheets
{
    [CreateAssetMenu(fileName = nameof(ShopDailyDealsSheet), menuName = "Sheets/" + nameof(ShopDailyDealsSheet))]
    [System.Serializable]
    public class ShopDailyDealsSheet : Sheet<ShopDailyDealsRecord>
    {
        [SerializeField]
        private bool overrideWorksheetName = false;

        [SerializeField, HideIf("overrideWorksheetName", false)]
        private string worksheetName;

        /// <summary>
        /// Uses the same document as ShopHardCurrencySheet; the two differ in their default
        /// worksheet name.
        /// </summary>
        public override string DocumentUrl => "https://sheets.example/d/shop-document/edit#gid=1348505350";

        public override string WorksheetName => overrideWorksheetName ? worksheetName : "DailyDeals";

        public override bool IsTransposed => false;

        private static ShopDailyDealsSheet instance;

        /// <summary>
        /// Loaded lazily from Resources by type name. A missing asset is logged, the getter returns
        /// null, and the load is tried again on the next access.
        /// </summary>
        public static ShopDailyDealsSheet Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load<ShopDailyDealsSheet>(nameof(ShopDailyDealsSheet));
                    if (instance == null)
                    {
                        Debug.LogError($"There is no {nameof(ShopDailyDealsSheet)} asset! Or it is not located in resources");
                    }
                }

                return instance;
            }
        }

        [System.NonSerialized]
        private readonly Dictionary<string, ShopDailyDealsRecord> cacheKeyToRecord = new Dictionary<string, ShopDailyDealsRecord>();

        /// <summary>
        /// For duplicate IDs the first record is kept and each later one is logged. The dictionary
        /// is not serialized, so it is rebuilt here from records.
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
        /// An unknown ID logs an error and returns null; use ContainsKey to test first.
        /// </summary>
        public ShopDailyDealsRecord this[string key]
        {
            get
            {
                if (cacheKeyToRecord.TryGetValue(key, out ShopDailyDealsRecord value))
                {
                    return value;
                }

                Debug.LogErrorFormat("Item named '{0}' has no data in the ShopDailyDealsSheet sheet", key);
                return null;
            }
        }

        public bool ContainsKey(string key) => cacheKeyToRecord.ContainsKey(key);

        /// <summary>
        /// These static helpers dereference the indexer result, so an unknown key throws after the
        /// error has been logged.
        /// </summary>
        public static ProductConfig GetProductConfig(string key) => Instance[key].ProductConfig;

        public static string GetReward(string key) => Instance[key].Reward;

        public static RequiredCurrency GetRequiredCurrency(string key) => Instance[key].RequiredCurrency;

        public static float GetPrice(string key) => Instance[key].Price;

        /// <summary>
        /// Although it is named GetType, it takes a string key, so it is a separate static overload
        /// that returns the deal's DailyDealsConfig.
        /// </summary>
        public static DailyDealsConfig GetType(string key) => Instance[key].Type;
    }

    [System.Serializable]
    public class ShopDailyDealsRecord
    {
        [SerializeField, Column(Name = "ID")]
        private string iD;

        public string ID => iD;

        [SerializeField, Column(Name = "ProductConfig")]
        private ProductConfig productConfig;

        public ProductConfig ProductConfig => productConfig;

        /// <summary>
        /// The reward is held as a plain string, not as a resolved reward object.
        /// </summary>
        [SerializeField, Column(Name = "Reward")]
        private string reward;

        public string Reward => reward;

        [SerializeField, Column(Name = "RequiredCurrency")]
        private RequiredCurrency requiredCurrency;

        public RequiredCurrency RequiredCurrency => requiredCurrency;

        [SerializeField, Column(Name = "Price")]
        private float price;

        public float Price => price;

        [SerializeField, Column(Name = "Type")]
        private DailyDealsConfig type;

        public DailyDealsConfig Type => type;
    }
}
