/*
 * Reads a worksheet of integer XP reward amounts into VehicleXpRewardsRecord rows, with one column
 * each for uncommon, rare, epic and legendary. VehicleXpRewardsSheet names the worksheet for its
 * base Sheet class and offers a lazily loaded Instance but no keyed lookup, so rows are read
 * through the base class.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Sheets
{
	[System.SerializableAttribute ()]
	public class VehicleXpRewardsRecord
	{
		/// <summary>
		/// Only four columns are bound, uncommon, rare, epic and legendary; a row holds no value
		/// for any other column.
		/// </summary>
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "uncommon")]
		int uncommon;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "rare")]
		int rare;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "epic")]
		int epic;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "legendary")]
		int legendary;
		public int Uncommon {
			get { return uncommon; }
		}
		public int Rare {
			get { return rare; }
		}
		public int Epic {
			get { return epic; }
		}
		public int Legendary {
			get { return legendary; }
		}
	}
	[System.SerializableAttribute ()]
	[UnityEngine.CreateAssetMenuAttribute (menuName="Sheets/VehicleXpRewardsSheet", fileName = "VehicleXpRewardsSheet")]
	public class VehicleXpRewardsSheet : Pelsara.Framework.Sheets.Sheet<VehicleXpRewardsRecord>
	{
		[SerializeField]
		bool overrideWorksheetName = false;
		[SerializeField]
		[Pelsara.Framework.Attributes.HideIfAttribute("overrideWorksheetName", false)]
		string worksheetName;
		public override string DocumentUrl {
			get {
				return "https://docs.google.com/spreadsheets/d/VEHICLE_XP_SPREADSHEET_ID/edit?usp=sharing";
			}
		}
		public override string WorksheetName {
			get {
				if (overrideWorksheetName)
					return worksheetName;
				return "Vehicle Xp Rewards";
			}
		}
		public override bool IsTransposed {
			get {
				return false;
			}
		}

		static VehicleXpRewardsSheet instance;
		/// <summary>
		/// Returns the cached asset, loading it once from Resources under the name
		/// VehicleXpRewardsSheet. If the asset is absent, logs an error and returns null, and tries
		/// the load again on later calls.
		/// </summary>
		public static VehicleXpRewardsSheet Instance {
			get {
				if (instance == null)
				{
					instance = Resources.Load<VehicleXpRewardsSheet>(typeof(VehicleXpRewardsSheet).Name);
					if (instance == null)
					{
						Debug.LogError(@"There is no VehicleXpRewardsSheet asset! Or it is not located in resources");
					}
				}
				return instance;
			}
		}
	}
}
