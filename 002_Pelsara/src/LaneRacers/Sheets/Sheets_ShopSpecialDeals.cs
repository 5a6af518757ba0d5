/*
 * Reads special-deal shop rows and serves them by ID; each row holds an ID, a product, a reward, a
 * currency, a price, a start date and a run time. OnEnable indexes the base Sheet's records into a
 * dictionary, the indexer and ContainsKey query it, and the static Get helpers go through the
 * lazily loaded Instance to that same indexer. The start date is stored as the framework's
 * DateTimeUnity and exposed as System.DateTime.
 */
using System.Collections.Generic;
using UnityEngine;
using Pelsara.Framework.Sheets;

namespace Pelsara.LaneRacers.Sheets
{
	[System.SerializableAttribute ()]
	public class ShopSpecialDealsRecord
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
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "StartDate")]
		Pelsara.Framework.Sheets.DateTimeUnity startDate;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "RunTime")]
		int runTime;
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
		public System.DateTime StartDate {
			get { return (System.DateTime)startDate; }
		}
		public int RunTime {
			get { return runTime; }
		}
	}
	[System.SerializableAttribute ()]
	[UnityEngine.CreateAssetMenuAttribute (menuName="Sheets/ShopSpecialDealsSheet", fileName = "ShopSpecialDealsSheet")]
	public class ShopSpecialDealsSheet : Pelsara.Framework.Sheets.Sheet<ShopSpecialDealsRecord>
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
				return "SpecialDeals";
			}
		}
		public override bool IsTransposed {
			get {
				return false;
			}
		}

		/// <summary>
		/// Non-serialized ID index rebuilt in OnEnable; it is empty until then, so a lookup made
		/// before OnEnable finds nothing.
		/// </summary>
		[System.NonSerialized]
		readonly Dictionary<string, ShopSpecialDealsRecord> cacheKeyToRecord = new Dictionary<string, ShopSpecialDealsRecord>();
		static ShopSpecialDealsSheet instance;
		public static ShopSpecialDealsSheet Instance {
			get {
				if (instance == null)
				{
					instance = Resources.Load<ShopSpecialDealsSheet>(typeof(ShopSpecialDealsSheet).Name);
					if (instance == null)
					{
						Debug.LogError(@"There is no ShopSpecialDealsSheet asset! Or it is not located in resources");
					}
				}
				return instance;
			}
		}
		void OnEnable ()
		{
			for (int i = 0; i < records.Count; i++)
			{
				// Keeps the first record for each ID and logs every repeat; the repeats stay in
				// records but cannot be reached by ID. A null ID makes Dictionary throw.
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
		/// For an unknown key, logs an error naming the key and returns null.
		/// </summary>
		public ShopSpecialDealsRecord this[string key]
		{
			get
			{
				ShopSpecialDealsRecord record;
				if (cacheKeyToRecord.TryGetValue(key, out record)) {
					return record;
				}
				Debug.LogErrorFormat("Item named '{0}' has no data in the ShopSpecialDealsSheet sheet", key);
				return null;
			}
		}

		public bool ContainsKey(string key)
		{
			return cacheKeyToRecord.ContainsKey (key);
		}
		/// <summary>
		/// The helpers assume the key exists: on a miss the indexer returns null, and reading the
		/// member then throws NullReferenceException.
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
		/// <summary>
		/// Round-trips the date: StartDate casts it to System.DateTime, and this method casts it
		/// back to DateTimeUnity, relying on both explicit conversions of DateTimeUnity.
		/// </summary>
		public static DateTimeUnity GetStartDate (string key)
		{
			return (DateTimeUnity)Instance[key].StartDate;
		}
		public static int GetRunTime (string key)
		{
			return Instance[key].RunTime;
		}
	}
}
