/*
 * Serves the cup rows by CupID. OnEnable builds a dictionary from the rows held by the Sheet base,
 * and the indexer, ContainsKey and the static getters read from it. The static getters resolve the
 * asset through the lazily loaded Instance and require the key to exist.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Pelsara.Framework.Sheets;
using Pelsara.LaneRacers.Sheets;
using Pelsara.Framework.Attributes;
using Pelsara.LaneRacers.Metagame.Cups;

namespace Pelsara.LaneRacers.Sheets
{
	[Serializable]
    [CreateAssetMenu(fileName = nameof(CupsSheet), menuName = "Sheets/" + nameof(CupsSheet))]
    public class CupsSheet : Sheet<CupsRecord>
    {
        [SerializeField] private bool overrideWorksheetName;
        [SerializeField, HideIf(nameof(overrideWorksheetName), false)] private string worksheetName;

        private static CupsSheet instance;

        /// <summary>
        /// This address is identical to the one CupOneConfigSheet returns; the default
        /// WorksheetName below is what differs.
        /// </summary>
        public override string DocumentUrl { get { return "https://docs.google.com/spreadsheets/d/CUPS_SPREADSHEET_ID/edit#gid=192440927"; } }
        public override string WorksheetName { get { return overrideWorksheetName ? worksheetName : "Cups"; } }
        public override bool IsTransposed { get { return false; } }

        /// <summary>
        /// This field is not serialized; OnEnable rebuilds it from the records, keyed by CupID.
        /// </summary>
        [NonSerialized]
        private readonly Dictionary<CupID, CupsRecord> cacheKeyToRecord = new Dictionary<CupID, CupsRecord>();

        // Accessing the default sheet data from code.
        public static CupsSheet Instance
        {
            // Loads the asset from Resources by class name and caches it. A missing asset logs an
            // error and returns null, and later calls retry.
            get
            {
                if (instance == null)
                {
                    instance = (CupsSheet)Resources.Load(typeof(CupsSheet).Name);
                    if (instance == null)
                        Debug.LogError("There is no CupsSheet asset! Or it is not located in resources");              
                }

                return instance;
            }
        }

        private void OnEnable()
        {
            // This runs whether or not the game is playing, so lookups also work in the editor.
            for (int i = 0; i < records.Count; i++)
            {
                // Rows that repeat a CupID are logged and skipped, so the first occurrence is the
                // one kept.
                if (cacheKeyToRecord.ContainsKey(records[i].ID))
                {
                    Debug.LogError("ID is not a primary key as there are multiple records with the same value");
                    continue;
                }

                cacheKeyToRecord.Add(records[i].ID, records[i]);
            }
        }

        /// <summary>
        /// Logs an error and returns null when the CupID has no row.
        /// </summary>
        public CupsRecord this[CupID key]
        {
            get
            {
                if (cacheKeyToRecord.TryGetValue(key, out CupsRecord record)) return record;
                Debug.LogErrorFormat("Item named '{0}' has no data in the CupsSheet sheet", key);
                return null;
            }
        }

        public bool ContainsKey(CupID key)
        {
            return cacheKeyToRecord.ContainsKey(key);
        }

        public static string GetName(CupID key) { return Instance[key].Name; }
		/// <summary>
		/// The record exposes DateTime, so these getters convert the value back to DateTimeUnity
		/// through the type's implicit conversion.
		/// </summary>
		public static DateTimeUnity GetStartDate(CupID key) { return Instance[key].StartDate; }
		public static DateTimeUnity GetEndDate(CupID key) { return Instance[key].EndDate; }
		public static CupChallengesConfig GetCupConfig(CupID key) { return Instance[key].CupConfig; }
    }
}
