/*
 * Stores the hard currency shop rows as a sheet asset loaded from Resources and lets code look up
 * a product by ID. Instance loads the asset once, and OnEnable indexes the inherited records by ID
 * into a runtime dictionary. The indexer and the static Get helpers each read one field of a row.
 * Each ShopHardCurrencyRecord binds its fields to named worksheet columns.
 */
using System.Collections.Generic;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Sheets;
using Pelsara.LaneRacers.Shop;
using Pelsara.LaneRacers.Store;
using UnityEngine;

namespace Pelsara.LaneRacers.Sheets
{
    /// <summary>
    /// For Instance to load it, the asset must be named ShopHardCurrencySheet and placed in a
    /// Resources folder.
    /// </summary>
    [CreateAssetMenu(fileName = nameof(ShopHardCurrencySheet), menuName = "Sheets/" + nameof(ShopHardCurrencySheet))]
    [System.Serializable]
    public class ShopHardCurrencySheet : Sheet<ShopHardCurrencyRecord>
    {
        [SerializeField]
        private bool overrideWorksheetName = false;

        [SerializeField, HideIf("overrideWorksheetName", false)]
        private string worksheetName;

        /// <summary>
        /// Uses the same document as ShopDailyDealsSheet; the two differ in their default worksheet
        /// name.
        /// </summary>
        public override string DocumentUrl => "https://sheets.example/d/shop-document/edit#gid=1348505350";

        public override string WorksheetName => overrideWorksheetName ? worksheetName : "HardCurrency";

        public override bool IsTransposed => false;

        private static ShopHardCurrencySheet instance;

        /// <summary>
        /// Loads and caches the asset on first access. If the asset is missing, it logs, returns
        /// null and tries again on the next access.
        /// </summary>
        public static ShopHardCurrencySheet Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load<ShopHardCurrencySheet>(nameof(ShopHardCurrencySheet));
                    if (instance == null)
                    {
                        Debug.LogError($"There is no {nameof(ShopHardCurrencySheet)} asset! Or it is not located in resources");
                    }
                }

                return instance;
            }
        }

        [System.NonSerialized]
        private readonly Dictionary<string, ShopHardCurrencyRecord> cacheKeyToRecord = new Dictionary<string, ShopHardCurrencyRecord>();

        /// <summary>
        /// Example: for IDs small, small, big the lookup ends with two entries, the first small
        /// record wins, and one error is logged for the second.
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
        /// An unknown ID logs an error and returns null; check ContainsKey first when the key may
        /// be absent.
        /// </summary>
        public ShopHardCurrencyRecord this[string key]
        {
            get
            {
                if (cacheKeyToRecord.TryGetValue(key, out ShopHardCurrencyRecord value))
                {
                    return value;
                }

                Debug.LogErrorFormat("Item named '{0}' has no data in the ShopHardCurrencySheet sheet", key);
                return null;
            }
        }

        public bool ContainsKey(string key) => cacheKeyToRecord.ContainsKey(key);

        /// <summary>
        /// Each helper dereferences the indexer result, so an unknown key throws after the error
        /// has been logged.
        /// </summary>
        public static ProductConfig GetProductConfig(string key) => Instance[key].ProductConfig;

        public static string GetReward(string key) => Instance[key].Reward;

        public static RequiredCurrency GetRequiredCurrency(string key) => Instance[key].RequiredCurrency;

        public static float GetPrice(string key) => Instance[key].Price;

        public static ShopItemVisual GetItemVisual(string key) => Instance[key].ItemVisual;
    }

    [System.Serializable]
    public class ShopHardCurrencyRecord
    {
        [SerializeField, Column(Name = "ID")]
        private string iD;

        public string ID => iD;

        [SerializeField, Column(Name = "ProductConfig")]
        private ProductConfig productConfig;

        public ProductConfig ProductConfig => productConfig;

        [SerializeField, Column(Name = "Reward")]
        private string reward;

        public string Reward => reward;

        [SerializeField, Column(Name = "RequiredCurrency")]
        private RequiredCurrency requiredCurrency;

        public RequiredCurrency RequiredCurrency => requiredCurrency;

        [SerializeField, Column(Name = "Price")]
        private float price;

        public float Price => price;

        /// <summary>
        /// ItemVisual takes the place of the Type column in the daily deals record; the other
        /// columns are the same.
        /// </summary>
        [SerializeField, Column(Name = "ItemVisual")]
        private ShopItemVisual itemVisual;

        public ShopItemVisual ItemVisual => itemVisual;
    }
}
