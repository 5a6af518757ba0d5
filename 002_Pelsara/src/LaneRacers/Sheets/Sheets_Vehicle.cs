/*
 * Holds vehicle tuning values read from a worksheet: integer stat values and float parameters for
 * nitro, acceleration, obstacles, track boosts, crash recovery and invincibility. Each value is
 * bound to a column header through ColumnAttribute. VehicleSheet names the source worksheet for
 * its base Sheet class and reports it as transposed; it is the only sheet in these files that
 * does. It defines neither Instance nor a keyed lookup, so rows are reached only through members
 * of the base class.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Sheets
{
	[System.SerializableAttribute ()]
	public class VehicleRecord
	{
		/// <summary>
		/// Each Name string is the exact header text the field is bound to, spaces and dashes
		/// included.
		/// </summary>
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Stat Value - Nitro")]
		int statValueNitro;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Stat Value - Speed")]
		int statValueSpeed;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Stat Value - Power")]
		int statValuePower;
		/// <summary>
		/// The three stat values above are stored as int, and every field from here on is stored as
		/// float.
		/// </summary>
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Nitro Boost - Capacity")]
		float nitroBoostCapacity;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Nitro Boost - Min Required Charge")]
		float nitroBoostMinRequiredCharge;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Nitro Boost - Recharge Rate")]
		float nitroBoostRechargeRate;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Nitro Boost - Acceleration Modifer")]
		float nitroBoostAccelerationModifer;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Nitro Boost - Speed Boost")]
		float nitroBoostSpeedBoost;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Acceleration")]
		float acceleration;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Obstacle - Speed Reduction")]
		float obstacleSpeedReduction;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Obstacle - Duration")]
		float obstacleDuration;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Track Boost - Duration")]
		float trackBoostDuration;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Track Boost - Boost Value")]
		float trackBoostBoostValue;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Track Boost - Nitro Bonus")]
		float trackBoostNitroBonus;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Deceleration")]
		float deceleration;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Crash Recovery Time")]
		float crashRecoveryTime;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Invincibility - Duration")]
		float invincibilityDuration;
		/// <summary>
		/// No code here assigns these private fields, so their values come only from Unity
		/// serialization of the asset.
		/// </summary>
		public int StatValueNitro {
			get { return statValueNitro; }
		}
		public int StatValueSpeed {
			get { return statValueSpeed; }
		}
		public int StatValuePower {
			get { return statValuePower; }
		}
		public float NitroBoostCapacity {
			get { return nitroBoostCapacity; }
		}
		public float NitroBoostMinRequiredCharge {
			get { return nitroBoostMinRequiredCharge; }
		}
		public float NitroBoostRechargeRate {
			get { return nitroBoostRechargeRate; }
		}
		public float NitroBoostAccelerationModifer {
			get { return nitroBoostAccelerationModifer; }
		}
		public float NitroBoostSpeedBoost {
			get { return nitroBoostSpeedBoost; }
		}
		public float Acceleration {
			get { return acceleration; }
		}
		public float ObstacleSpeedReduction {
			get { return obstacleSpeedReduction; }
		}
		public float ObstacleDuration {
			get { return obstacleDuration; }
		}
		public float TrackBoostDuration {
			get { return trackBoostDuration; }
		}
		public float TrackBoostBoostValue {
			get { return trackBoostBoostValue; }
		}
		public float TrackBoostNitroBonus {
			get { return trackBoostNitroBonus; }
		}
		public float Deceleration {
			get { return deceleration; }
		}
		public float CrashRecoveryTime {
			get { return crashRecoveryTime; }
		}
		public float InvincibilityDuration {
			get { return invincibilityDuration; }
		}
	}
	[System.SerializableAttribute ()]
	[UnityEngine.CreateAssetMenuAttribute (menuName="Sheets/VehicleSheet", fileName = "VehicleSheet")]
	public class VehicleSheet : Pelsara.Framework.Sheets.Sheet<VehicleRecord>
	{
		/// <summary>
		/// Serialized toggle read by WorksheetName; the HideIfAttribute on the next field takes
		/// this field's name as its first argument.
		/// </summary>
		[SerializeField]
		bool overrideWorksheetName = false;
		[SerializeField]
		[Pelsara.Framework.Attributes.HideIfAttribute("overrideWorksheetName", false)]
		string worksheetName;
		public override string DocumentUrl {
			get {
				return "https://docs.google.com/spreadsheets/d/VEHICLE_SPREADSHEET_ID/edit?usp=sharing";
			}
		}
		/// <summary>
		/// While overrideWorksheetName is false, worksheetName is ignored and Classic001 is
		/// returned.
		/// </summary>
		public override string WorksheetName {
			get {
				// With the override set and worksheetName empty, the empty name is returned rather
				// than the default.
				if (overrideWorksheetName)
					return worksheetName;
				return "Classic001";
			}
		}
		/// <summary>
		/// Returns true here, while every other sheet in these files returns false.
		/// </summary>
		public override bool IsTransposed {
			get {
				return true;
			}
		}
	}
}
