/*
 * Describes each vehicle by its VehicleConfig enum value, pairing it with a localization key, a
 * vehicle type, a rarity, a human-player flag, three perk slots, and skin and particle upgrade
 * strings. OnEnable builds a dictionary from the base Sheet's records, keyed by VehicleConfigEnum.
 * The indexer, ContainsKey and the static Get helpers serve lookups from that dictionary, and the
 * helpers go through the lazily loaded Instance. Because the key is an enum, every lookup key is a
 * typed value rather than free text; rows whose enum cells give the same value collide.
 */
using System.Collections.Generic;
using UnityEngine;
using Pelsara.LaneRacers.Gameplay;

namespace Pelsara.LaneRacers.Sheets
{
	[System.SerializableAttribute ()]
	public class VehiclesRecord
	{
		/// <summary>
		/// This enum column is the primary key of the lookup dictionary below.
		/// </summary>
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "VehicleConfigEnum")]
		Pelsara.LaneRacers.Gameplay.VehicleConfig vehicleConfigEnum;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Localization Key")]
		string localizationKey;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Vehicle Type")]
		Pelsara.LaneRacers.Gameplay.VehicleType vehicleType;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Rarity")]
		Pelsara.LaneRacers.Metagame.Rarity rarity;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "HumanPlayer")]
		bool humanPlayer;
		/// <summary>
		/// The three perk slots are separate columns of the same Perk type, and each is read with
		/// its own helper.
		/// </summary>
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Perk1Type")]
		Pelsara.LaneRacers.Perks.Perk perk1Type;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Perk2Type")]
		Pelsara.LaneRacers.Perks.Perk perk2Type;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Perk3Type")]
		Pelsara.LaneRacers.Perks.Perk perk3Type;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Skin Upgrade")]
		string skinUpgrade;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "Particle Upgrade")]
		string particleUpgrade;
		public Pelsara.LaneRacers.Gameplay.VehicleConfig VehicleConfigEnum {
			get { return vehicleConfigEnum; }
		}
		public string LocalizationKey {
			get { return localizationKey; }
		}
		public Pelsara.LaneRacers.Gameplay.VehicleType VehicleType {
			get { return vehicleType; }
		}
		public Pelsara.LaneRacers.Metagame.Rarity Rarity {
			get { return rarity; }
		}
		public bool HumanPlayer {
			get { return humanPlayer; }
		}
		public Pelsara.LaneRacers.Perks.Perk Perk1Type {
			get { return perk1Type; }
		}
		public Pelsara.LaneRacers.Perks.Perk Perk2Type {
			get { return perk2Type; }
		}
		public Pelsara.LaneRacers.Perks.Perk Perk3Type {
			get { return perk3Type; }
		}
		public string SkinUpgrade {
			get { return skinUpgrade; }
		}
		public string ParticleUpgrade {
			get { return particleUpgrade; }
		}
	}
	[System.SerializableAttribute ()]
	[UnityEngine.CreateAssetMenuAttribute (menuName="Sheets/VehiclesSheet", fileName = "VehiclesSheet")]
	public class VehiclesSheet : Pelsara.Framework.Sheets.Sheet<VehiclesRecord>
	{
		[SerializeField]
		bool overrideWorksheetName = false;
		[SerializeField]
		[Pelsara.Framework.Attributes.HideIfAttribute("overrideWorksheetName", false)]
		string worksheetName;
		public override string DocumentUrl {
			get {
				return "https://docs.google.com/spreadsheets/d/VEHICLES_SPREADSHEET_ID/edit?usp=sharing";
			}
		}
		public override string WorksheetName {
			get {
				if (overrideWorksheetName)
					return worksheetName;
				return "Vehicles";
			}
		}
		public override bool IsTransposed {
			get {
				return false;
			}
		}

		/// <summary>
		/// Enum-keyed index built by OnEnable. NonSerialized keeps it out of the saved asset, so it
		/// exists only in memory.
		/// </summary>
		[System.NonSerialized]
		readonly Dictionary<Pelsara.LaneRacers.Gameplay.VehicleConfig, VehiclesRecord> cacheKeyToRecord = new Dictionary<Pelsara.LaneRacers.Gameplay.VehicleConfig, VehiclesRecord>();
		static VehiclesSheet instance;
		public static VehiclesSheet Instance {
			get {
				if (instance == null)
				{
					instance = Resources.Load<VehiclesSheet>(typeof(VehiclesSheet).Name);
					if (instance == null)
					{
						Debug.LogError(@"There is no VehiclesSheet asset! Or it is not located in resources");
					}
				}
				return instance;
			}
		}
		/// <summary>
		/// Fills the index when the asset is enabled; lookups made before this find nothing.
		/// </summary>
		void OnEnable ()
		{
			for (int i = 0; i < records.Count; i++)
			{
				// For duplicate enum values, the first row keeps the key and each later row is
				// logged and skipped. An enum is a value type and cannot be null, so no null-key
				// case arises here.
				if (cacheKeyToRecord.ContainsKey (records[i].VehicleConfigEnum))
				{
					Debug.LogError(@"VehicleConfigEnum is not a primary key as there are multiple records with the same value");
				}
				else
				{
					cacheKeyToRecord.Add(records[i].VehicleConfigEnum, records[i]);
				}
			}
		}

		/// <summary>
		/// For a VehicleConfig with no row, the error message prints the enum value (its name, or
		/// its number if the value is undefined), and null is returned.
		/// </summary>
		public VehiclesRecord this[Pelsara.LaneRacers.Gameplay.VehicleConfig key]
		{
			get
			{
				VehiclesRecord record;
				if (cacheKeyToRecord.TryGetValue(key, out record)) {
					return record;
				}
				Debug.LogErrorFormat("Item named '{0}' has no data in the VehiclesSheet sheet", key);
				return null;
			}
		}

		/// <summary>
		/// Lets callers test for a vehicle before using the indexer or the helpers, which log an
		/// error and fail on a missing key.
		/// </summary>
		public bool ContainsKey(Pelsara.LaneRacers.Gameplay.VehicleConfig key)
		{
			return cacheKeyToRecord.ContainsKey (key);
		}
		/// <summary>
		/// Every helper goes from Instance to the indexer to the member. A VehicleConfig with no
		/// row, or no asset in Resources, makes the member access throw NullReferenceException
		/// after the error is logged.
		/// </summary>
		public static string GetLocalizationKey (Pelsara.LaneRacers.Gameplay.VehicleConfig key)
		{
			return Instance[key].LocalizationKey;
		}
		public static Pelsara.LaneRacers.Gameplay.VehicleType GetVehicleType (Pelsara.LaneRacers.Gameplay.VehicleConfig key)
		{
			return Instance[key].VehicleType;
		}
		public static Pelsara.LaneRacers.Metagame.Rarity GetRarity (Pelsara.LaneRacers.Gameplay.VehicleConfig key)
		{
			return Instance[key].Rarity;
		}
		public static bool GetHumanPlayer (Pelsara.LaneRacers.Gameplay.VehicleConfig key)
		{
			return Instance[key].HumanPlayer;
		}
		public static Pelsara.LaneRacers.Perks.Perk GetPerk1Type (Pelsara.LaneRacers.Gameplay.VehicleConfig key)
		{
			return Instance[key].Perk1Type;
		}
		public static Pelsara.LaneRacers.Perks.Perk GetPerk2Type (Pelsara.LaneRacers.Gameplay.VehicleConfig key)
		{
			return Instance[key].Perk2Type;
		}
		public static Pelsara.LaneRacers.Perks.Perk GetPerk3Type (Pelsara.LaneRacers.Gameplay.VehicleConfig key)
		{
			return Instance[key].Perk3Type;
		}
		public static string GetSkinUpgrade (Pelsara.LaneRacers.Gameplay.VehicleConfig key)
		{
			return Instance[key].SkinUpgrade;
		}
		public static string GetParticleUpgrade (Pelsara.LaneRacers.Gameplay.VehicleConfig key)
		{
			return Instance[key].ParticleUpgrade;
		}
	}
}
