/*
 * Maps reward value IDs to their integer values. OnEnable indexes the rows held by the Sheet base
 * into a dictionary keyed by ID, and the indexer, ContainsKey and GetValue read from it. GetValue
 * goes through the lazily loaded Instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Pelsara.Framework.Sheets;
using Pelsara.LaneRacers.Sheets;
using Pelsara.Framework.Attributes;

namespace Pelsara.LaneRacers.Sheets
{
	[Serializable]
    [CreateAssetMenu(fileName = nameof(CupRewardValuesSheet), menuName = "Sheets/" + nameof(CupRewardValuesSheet))]
    public class CupRewardValuesSheet : Sheet<CupRewardValuesRecord>
    {
        [SerializeField] private bool overrideWorksheetName;
        [SerializeField, HideIf(nameof(overrideWorksheetName), false)] private string worksheetName;

        private static CupRewardValuesSheet instance;

        public override string DocumentUrl { get { return "https://docs.google.com/spreadsheets/d/CUPS_SPREADSHEET_ID/edit#gid=1148118206"; } }
        public override string WorksheetName { get { return overrideWorksheetName ? worksheetName : "Cup Reward Values"; } }
        public override bool IsTransposed { get { return false; } }

        /// <summary>
        /// This field is not saved with the asset; it is refilled every time OnEnable runs.
        /// </summary>
        [NonSerialized]
        private readonly Dictionary<string, CupRewardValuesRecord> cacheKeyToRecord = new Dictionary<string, CupRewardValuesRecord>();

        // Accessing the default sheet data from code.
        public static CupRewardValuesSheet Instance
        {
            // Loads the asset from Resources by class name on first use. If it is missing, the
            // getter logs an error and returns null, and it retries on the next access.
            get
            {
                if (instance == null)
                {
                    instance = (CupRewardValuesSheet)Resources.Load(typeof(CupRewardValuesSheet).Name);
                    if (instance == null)
                        Debug.LogError("There is no CupRewardValuesSheet asset! Or it is not located in resources");              
                }

                return instance;
            }
        }

        private void OnEnable()
        {
            // This sheet does not check for play mode, so the dictionary is filled in the editor
            // as well.
            for (int i = 0; i < records.Count; i++)
            {
                // For duplicate IDs, the earliest row is kept and each later copy is logged and
                // skipped.
                if (cacheKeyToRecord.ContainsKey(records[i].ID))
                {
                    Debug.LogError("ID is not a primary key as there are multiple records with the same value");
                    continue;
                }

                cacheKeyToRecord.Add(records[i].ID, records[i]);
            }
        }

        /// <summary>
        /// Returns null and logs an error for an unknown ID.
        /// </summary>
        public CupRewardValuesRecord this[string key]
        {
            get
            {
                if (cacheKeyToRecord.TryGetValue(key, out CupRewardValuesRecord record)) return record;
                Debug.LogErrorFormat("Item named '{0}' has no data in the CupRewardValuesSheet sheet", key);
                return null;
            }
        }

        /// <summary>
        /// Dictionary lookups throw ArgumentNullException for a null key, so callers must pass a
        /// non-null ID.
        /// </summary>
        public bool ContainsKey(string key)
        {
            return cacheKeyToRecord.ContainsKey(key);
        }

        /// <summary>
        /// For example, if a row has ID "gold" and Value 250, GetValue("gold") returns 250. An ID
        /// that is not in the sheet makes the indexer return null before Value is read.
        /// </summary>
        public static int GetValue(string key) { return Instance[key].Value; }
    }
}
