/*
 * Maps each row of the Miscellaneous worksheet onto a ShopMiscellaneousRecord, reading the ID,
 * currency, price and type columns into serialized fields by header name through ColumnAttribute.
 * ShopMiscellaneousSheet gives its base Sheet class the document, the worksheet name and the
 * orientation; the base class holds the rows, and Instance lazily loads the single asset from
 * Resources. Unlike the soft-currency and special-deals sheets, it builds no ID lookup, so rows
 * are reached only through the base class.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Sheets
{
	[System.SerializableAttribute ()]
	public class ShopMiscellaneousRecord
	{
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "ID")]
		string iD;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "RequiredCurrency")]
		Pelsara.LaneRacers.Shop.RequiredCurrency requiredCurrency;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Price")]
		float price;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Type")]
		Pelsara.LaneRacers.Shop.MiscellaneousType type;
		public string ID {
			get { return iD; }
		}
		public Pelsara.LaneRacers.Shop.RequiredCurrency RequiredCurrency {
			get { return requiredCurrency; }
		}
		public float Price {
			get { return price; }
		}
		public Pelsara.LaneRacers.Shop.MiscellaneousType Type {
			get { return type; }
		}
	}
	[System.SerializableAttribute ()]
	[UnityEngine.CreateAssetMenuAttribute (menuName="Sheets/ShopMiscellaneousSheet", fileName = "ShopMiscellaneousSheet")]
	public class ShopMiscellaneousSheet : Pelsara.Framework.Sheets.Sheet<ShopMiscellaneousRecord>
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
				// Falls back to the worksheet called Miscellaneous unless overrideWorksheetName is
				// set.
				if (overrideWorksheetName)
					return worksheetName;
				return "Miscellaneous";
			}
		}
		public override bool IsTransposed {
			get {
				return false;
			}
		}

		static ShopMiscellaneousSheet instance;
		/// <summary>
		/// Caches the asset in a static field after the first successful Resources.Load by type
		/// name. While no asset is found, each access logs an error and returns null.
		/// </summary>
		public static ShopMiscellaneousSheet Instance {
			get {
				if (instance == null)
				{
					instance = Resources.Load<ShopMiscellaneousSheet>(typeof(ShopMiscellaneousSheet).Name);
					if (instance == null)
					{
						Debug.LogError(@"There is no ShopMiscellaneousSheet asset! Or it is not located in resources");
					}
				}
				return instance;
			}
		}
	}
}
