/*
 * Binds each worksheet row to a ShopLootTableRecord holding a string key and an integer weight.
 * ShopLootTableSheet is an asset type created from the editor menu; it tells its base Sheet class
 * which worksheet to read, and its base Sheet class keeps the rows. The asset is found lazily
 * through Instance.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Sheets
{
	[System.SerializableAttribute ()]
	public class ShopLootTableRecord
	{
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Key")]
		string key;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Weight")]
		int weight;
		public string Key {
			get { return key; }
		}
		public int Weight {
			get { return weight; }
		}
	}
	[System.SerializableAttribute ()]
	[UnityEngine.CreateAssetMenuAttribute (menuName="Sheets/ShopLootTableSheet", fileName = "ShopLootTableSheet")]
	public class ShopLootTableSheet : Pelsara.Framework.Sheets.Sheet<ShopLootTableRecord>
	{
		[SerializeField]
		bool overrideWorksheetName = false;
		[SerializeField]
		[Pelsara.Framework.Attributes.HideIfAttribute("overrideWorksheetName", false)]
		string worksheetName;
		public override string DocumentUrl {
			get {
				return "https://docs.google.com/spreadsheets/d/SHOP_SPREADSHEET_ID/edit#gid=379071756";
			}
		}
		/// <summary>
		/// With the override off, the fixed worksheet name is used. With it on, the serialized
		/// worksheetName is returned as it is, even when it is empty.
		/// </summary>
		public override string WorksheetName {
			get {
				if (overrideWorksheetName)
					return worksheetName;
				return "LT - Car Cards";
			}
		}
		public override bool IsTransposed {
			get {
				return false;
			}
		}

		static ShopLootTableSheet instance;
		/// <summary>
		/// Loads the asset on first access from Resources, under a name that is exactly the type
		/// name. If the asset is missing, logs the error and returns null, and the load is tried
		/// again on the next access.
		/// </summary>
		public static ShopLootTableSheet Instance {
			get {
				if (instance == null)
				{
					instance = Resources.Load<ShopLootTableSheet>(typeof(ShopLootTableSheet).Name);
					if (instance == null)
					{
						Debug.LogError(@"There is no ShopLootTableSheet asset! Or it is not located in resources");
					}
				}
				return instance;
			}
		}
	}
}
