/*
 * Keeps the perk rows in an asset and maps each Perk value to its row. Instance loads the asset
 * from Resources on first use. OnEnable fills the dictionary from the records, and the indexer and
 * static getters read through it.
 */
using System;
using System.Collections.Generic;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Sheets;
using Pelsara.LaneRacers.Perks;
using UnityEngine;

namespace Pelsara.LaneRacers.Sheets
{
	[Serializable]
	[CreateAssetMenu(menuName = "Sheets/PerksSheet", fileName = "PerksSheet")]
	public class PerksSheet : Sheet<PerksRecord>
	{
		[NonSerialized]
		private readonly Dictionary<Perk, PerksRecord> cacheKeyToRecord = new Dictionary<Perk, PerksRecord>();
		[SerializeField]
		private bool overrideWorksheetName;
		[SerializeField]
		[HideIf("overrideWorksheetName", false)]
		private string worksheetName;
		
		private static PerksSheet instance;

		
		/// <summary>
		/// Uses the same document address as PickupConfigSheet; the two differ by worksheet, which
		/// is "Perks" here unless overridden.
		/// </summary>
		public override string DocumentUrl { get { return "https://docs.google.com/spreadsheets/d/GAMEPLAY_SPREADSHEET_ID/"; } }
		public override string WorksheetName { get { return this.overrideWorksheetName ? this.worksheetName : "Perks"; } }
		public override bool IsTransposed { get { return false; } }
		
		/// <summary>
		/// Lazily loads the asset named "PerksSheet" from Resources. A missing asset logs an error,
		/// returns null, and is retried on each later call.
		/// </summary>
		public static PerksSheet Instance
		{
			get
			{
				if (instance == null)
				{
					instance = Resources.Load<PerksSheet>(typeof(PerksSheet).Name);
					if (instance == null)
					{
						Debug.LogError("There is no PerksSheet asset! Or it is not located in resources");
					}
				}
					

				return instance;
			}
		}

		private void OnEnable()
		{
			for (int i = 0; i < this.records.Count; i++)
			{
				// A Perk that appears in more than one row keeps its first row; later ones are
				// logged and skipped.
				if (cacheKeyToRecord.ContainsKey(this.records[i].ID))
				{
					Debug.LogError("ID is not a primary key as there are multiple records with the same value");
					continue;
				}
				
				cacheKeyToRecord.Add(this.records[i].ID, this.records[i]);
			}
		}

		public PerksRecord this[Perk key]
		{
			get 
			{
				PerksRecord ret;
				if (cacheKeyToRecord.TryGetValue(key, out ret))
				{
					return ret;
				}
					
				Debug.LogErrorFormat("Item named '{0}' has no data in the {1} sheet", key, "PerksSheet");
				return null;
			}
		}

		public bool ContainsKey (Perk key)
		{
			return cacheKeyToRecord.ContainsKey(key);
		}

		/// <summary>
		/// Static getters index Instance directly. A Perk with no row logs an error, the indexer
		/// returns null, and reading the property then throws NullReferenceException.
		/// </summary>
		public static string GetNAMELOCALIZATIONKEY (Perk key)
		{
			return Instance[key].NAMELOCALIZATIONKEY;
		}

		public static string GetDESCRIPTIONLOCALIZATIONKEY (Perk key)
		{
			return Instance[key].DESCRIPTIONLOCALIZATIONKEY;
		}

		public static int GetINT (Perk key)
		{
			return Instance[key].INT;
		}

		public static float GetPERCENT (Perk key)
		{
			return Instance[key].PERCENT;
		}

		public static float GetDURATION (Perk key)
		{
			return Instance[key].DURATION;
		}

	}
}
