/*
 * Loads soft-currency shop rows from a worksheet into ShopSoftCurrencyRecord objects and indexes
 * them by ID for lookup. When the asset is enabled, OnEnable copies the base class's records into
 * a dictionary keyed by ID. The indexer, ContainsKey and the static Get helpers all read that
 * dictionary, and the helpers reach it through the lazily loaded Instance. Lookups therefore see
 * only the rows that were present when OnEnable ran.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.Sheets
{
	[System.SerializableAttribute ()]
	public class ShopSoftCurrencyRecord
	{
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "ID")]
		string iD;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "ProductConfig")]
		Pelsara.LaneRacers.Store.ProductConfig productConfig;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Reward")]
		string reward;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "RequiredCurrency")]
		Pelsara.LaneRacers.Shop.RequiredCurrency requiredCurrency;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Price")]
		float price;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "ItemVisual")]
		Pelsara.LaneRacers.Shop.ShopItemVisual itemVisual;
		public string ID {
			get { return iD; }
		}
		public Pelsara.LaneRacers.Store.ProductConfig ProductConfig {
			get { return productConfig; }
		}
		public string Reward {
			get { return reward; }
		}
		public Pelsara.LaneRacers.Shop.RequiredCurrency RequiredCurrency {
			get { return requiredCurrency; }
		}
		public float Price {
			get { return price; }
		}
		public Pelsara.LaneRacers.Shop.ShopItemVisual ItemVisual {
			get { return itemVisual; }
		}
	}
	[System.SerializableAttribute ()]
	[UnityEngine.CreateAssetMenuAttribute (menuName="Sheets/ShopSoftCurrencySheet", fileName = "ShopSoftCurrencySheet")]
	public class ShopSoftCurrencySheet : Pelsara.Framework.Sheets.Sheet<ShopSoftCurrencyRecord>
	{
		[SerializeField]
		bool overrideWorksheetName = false;
		[SerializeField]
		[Pelsara.Framework.Attributes.HideIfAttribute("overrideWorksheetName", false)]
		string worksheetName;
		public override string DocumentUrl {
			get {
				return "https://docs.google.com/spreadsheets/d/SHOP_SPREADSHEET_ID/edit#gid=1348505350";
			}
		}
		public override string WorksheetName {
			get {
				if (overrideWorksheetName)
					return worksheetName;
				return "SoftCurrency";
			}
		}
		public override bool IsTransposed {
			get {
				return false;
			}
		}

		/// <summary>
		/// Index from ID to record, filled by OnEnable. NonSerialized keeps it out of the saved
		/// asset, so it is rebuilt from records each time rather than stored.
		/// </summary>
		[System.NonSerialized]
		readonly Dictionary<string, ShopSoftCurrencyRecord> cacheKeyToRecord = new Dictionary<string, ShopSoftCurrencyRecord>();
		static ShopSoftCurrencySheet instance;
		public static ShopSoftCurrencySheet Instance {
			get {
				if (instance == null)
				{
					instance = Resources.Load<ShopSoftCurrencySheet>(typeof(ShopSoftCurrencySheet).Name);
					if (instance == null)
					{
						Debug.LogError(@"There is no ShopSoftCurrencySheet asset! Or it is not located in resources");
					}
				}
				return instance;
			}
		}
		/// <summary>
		/// Runs when Unity enables the asset. It must run before any lookup, because the dictionary
		/// starts out empty.
		/// </summary>
		void OnEnable ()
		{
			for (int i = 0; i < records.Count; i++)
			{
				// The first row with a given ID wins; each later duplicate is logged and left out
				// of the index, though it stays in records. An ID must not be null, because
				// Dictionary rejects null keys.
				if (cacheKeyToRecord.ContainsKey (records[i].ID))
				{
					Debug.LogError(@"ID is not a primary key as there are multiple records with the same value");
				}
				else
				{
					cacheKeyToRecord.Add(records[i].ID, records[i]);
				}
			}
		}

		/// <summary>
		/// For an unknown key, logs an error and returns null instead of throwing, so a caller that
		/// wants no error logged should test ContainsKey first.
		/// </summary>
		public ShopSoftCurrencyRecord this[string key]
		{
			get
			{
				ShopSoftCurrencyRecord record;
				if (cacheKeyToRecord.TryGetValue(key, out record)) {
					return record;
				}
				Debug.LogErrorFormat("Item named '{0}' has no data in the ShopSoftCurrencySheet sheet", key);
				return null;
			}
		}

		public bool ContainsKey(string key)
		{
			return cacheKeyToRecord.ContainsKey (key);
		}
		/// <summary>
		/// Each static helper uses the indexer's result directly. An unknown key, or a missing
		/// asset that leaves Instance null, therefore ends in a NullReferenceException after the
		/// error is logged.
		/// </summary>
		public static Pelsara.LaneRacers.Store.ProductConfig GetProductConfig (string key)
		{
			return Instance[key].ProductConfig;
		}
		public static string GetReward (string key)
		{
			return Instance[key].Reward;
		}
		public static Pelsara.LaneRacers.Shop.RequiredCurrency GetRequiredCurrency (string key)
		{
			return Instance[key].RequiredCurrency;
		}
		public static float GetPrice (string key)
		{
			return Instance[key].Price;
		}
		public static Pelsara.LaneRacers.Shop.ShopItemVisual GetItemVisual (string key)
		{
			return Instance[key].ItemVisual;
		}
	}
}
