/*
 * Keeps race XP rows in an asset and looks them up by integer level. Instance loads the asset from
 * Resources on first use. OnEnable builds the level-to-row dictionary, and the indexer and four
 * static getters read through it.
 */
using System;
using System.Collections.Generic;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Sheets;
using UnityEngine;

namespace Pelsara.LaneRacers.Sheets
{
	[Serializable]
	[CreateAssetMenu(menuName = "Sheets/RaceXpRewardsSheet", fileName = "RaceXpRewardsSheet")]
	public class RaceXpRewardsSheet : Sheet<RaceXpRewardsRecord>
	{
		[NonSerialized]
		private readonly Dictionary<int, RaceXpRewardsRecord> cacheKeyToRecord = new Dictionary<int, RaceXpRewardsRecord>();
		[SerializeField]
		private bool overrideWorksheetName;
		[SerializeField]
		[HideIf("overrideWorksheetName", false)]
		private string worksheetName;
		
		private static RaceXpRewardsSheet instance;

		
		public override string DocumentUrl { get { return "https://docs.google.com/spreadsheets/d/RACE_XP_SPREADSHEET_ID/edit?usp=sharing"; } }
		/// <summary>
		/// The default worksheet name is "Race Xp Rewards", spaces included.
		/// </summary>
		public override string WorksheetName { get { return this.overrideWorksheetName ? this.worksheetName : "Race Xp Rewards"; } }
		public override bool IsTransposed { get { return false; } }
		
		/// <summary>
		/// Loads "RaceXpRewardsSheet" from Resources on first use. When the asset is missing it
		/// logs, returns null, and retries on the next call.
		/// </summary>
		public static RaceXpRewardsSheet Instance
		{
			get
			{
				if (instance == null)
				{
					instance = Resources.Load<RaceXpRewardsSheet>(typeof(RaceXpRewardsSheet).Name);
					if (instance == null)
					{
						Debug.LogError("There is no RaceXpRewardsSheet asset! Or it is not located in resources");
					}
				}
					

				return instance;
			}
		}

		private void OnEnable()
		{
			for (int i = 0; i < this.records.Count; i++)
			{
				// A repeated Level keeps the first row; for example, two rows for level 3 leave
				// only the earlier one reachable.
				if (cacheKeyToRecord.ContainsKey(this.records[i].Level))
				{
					Debug.LogError("Level is not a primary key as there are multiple records with the same value");
					continue;
				}
				
				cacheKeyToRecord.Add(this.records[i].Level, this.records[i]);
			}
		}

		public RaceXpRewardsRecord this[int key]
		{
			get 
			{
				RaceXpRewardsRecord ret;
				if (cacheKeyToRecord.TryGetValue(key, out ret))
				{
					return ret;
				}
					
				// For a missing level, an error is logged with the number put where the message
				// says "Item named", and null is returned.
				Debug.LogErrorFormat("Item named '{0}' has no data in the {1} sheet", key, "RaceXpRewardsSheet");
				return null;
			}
		}

		public bool ContainsKey (int key)
		{
			return cacheKeyToRecord.ContainsKey(key);
		}

		/// <summary>
		/// Each getter reads one position's XP; for example, GetXPPosition1(5) gives the position-1
		/// XP from the level 5 row. A level with no row throws NullReferenceException after the
		/// error log.
		/// </summary>
		public static int GetXPPosition1 (int key)
		{
			return Instance[key].XPPosition1;
		}

		public static int GetXPPosition2 (int key)
		{
			return Instance[key].XPPosition2;
		}

		public static int GetXPPosition3 (int key)
		{
			return Instance[key].XPPosition3;
		}

		public static int GetXPPosition4 (int key)
		{
			return Instance[key].XPPosition4;
		}

	}
}
