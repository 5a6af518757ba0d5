/*
 * Keeps the opponent rows in a ScriptableObject asset and lets code find one by its ID string.
 * Instance loads the asset from Resources on first use. OnEnable builds a dictionary from the
 * record list, and the indexer and static getters read through that dictionary, which is filled
 * nowhere else.
 */
using System;
using System.Collections.Generic;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Sheets;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.UI;
using Pelsara.LaneRacers.Gameplay.Characters;
using UnityEngine;

namespace Pelsara.LaneRacers.Sheets
{
	[Serializable]
	[CreateAssetMenu(menuName = "Sheets/OpponentsSheet", fileName = "OpponentsSheet")]
	public class OpponentsSheet : Sheet<OpponentsRecord>
	{
		/// <summary>
		/// NonSerialized, so it is not saved with the asset; it is filled from records in OnEnable.
		/// </summary>
		[NonSerialized]
		private readonly Dictionary<string, OpponentsRecord> cacheKeyToRecord = new Dictionary<string, OpponentsRecord>();
		[SerializeField]
		private bool overrideWorksheetName;
		[SerializeField]
		[HideIf("overrideWorksheetName", false)]
		private string worksheetName;
		
		private static OpponentsSheet instance;

		
		public override string DocumentUrl { get { return "https://docs.google.com/spreadsheets/d/OPPONENTS_SPREADSHEET_ID/edit?usp=sharing"; } }
		/// <summary>
		/// With overrideWorksheetName false this is "Opponents"; with it true, the worksheetName
		/// field is used as typed.
		/// </summary>
		public override string WorksheetName { get { return this.overrideWorksheetName ? this.worksheetName : "Opponents"; } }
		public override bool IsTransposed { get { return false; } }
		
		/// <summary>
		/// Loads the asset named "OpponentsSheet" from a Resources folder. If none is found it logs
		/// an error and returns null. Because instance then stays null, the load is tried again on
		/// the next call.
		/// </summary>
		public static OpponentsSheet Instance
		{
			get
			{
				if (instance == null)
				{
					instance = Resources.Load<OpponentsSheet>(typeof(OpponentsSheet).Name);
					if (instance == null)
					{
						Debug.LogError("There is no OpponentsSheet asset! Or it is not located in resources");
					}
				}
					

				return instance;
			}
		}

		private void OnEnable()
		{
			for (int i = 0; i < this.records.Count; i++)
			{
				// The first row with a given ID wins; later rows with the same ID are logged and
				// left out of the lookup.
				if (cacheKeyToRecord.ContainsKey(this.records[i].ID))
				{
					Debug.LogError("ID is not a primary key as there are multiple records with the same value");
					continue;
				}
				
				cacheKeyToRecord.Add(this.records[i].ID, this.records[i]);
			}
		}

		public OpponentsRecord this[string key]
		{
			get 
			{
				OpponentsRecord ret;
				if (cacheKeyToRecord.TryGetValue(key, out ret))
				{
					return ret;
				}
					
				Debug.LogErrorFormat("Item named '{0}' has no data in the {1} sheet", key, "OpponentsSheet");
				return null;
			}
		}

		public bool ContainsKey (string key)
		{
			return cacheKeyToRecord.ContainsKey(key);
		}

		/// <summary>
		/// Each static getter indexes Instance. An ID without a row logs an error, gets null from
		/// the indexer, and then throws NullReferenceException on the member access; ContainsKey
		/// can test the ID first.
		/// </summary>
		public static string GetName(string key)
		{
			return Instance[key].Name;
		}

		public static UI.PlayerLabels.Locale GetCountry(string key)
		{
			return Instance[key].Country;
		}

		public static string GetGender(string key)
		{
			return Instance[key].Gender;
		}

		public static CustomizationItem GetHead(string key)
		{
			return Instance[key].Head;
		}

		public static CustomizationItem GetShirt(string key)
		{
			return Instance[key].Shirt;
		}

		public static CustomizationItem GetPants(string key)
		{
			return Instance[key].Pants;
		}

		public static VehicleConfig GetVehicle(string key)
		{
			return Instance[key].Vehicle;
		}

		public static VehicleSkin GetSkin(string key)
		{
			return Instance[key].Skin;
		}

	}
}
