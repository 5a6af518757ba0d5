/*
 * Serves the cup chest rows by chest number. On enable during play, the rows held by the Sheet
 * base are copied into a dictionary keyed by Chest, and the indexer, ContainsKey and the static
 * getters all read from that dictionary. The static getters go through the lazily loaded Instance,
 * so the key must exist in the loaded asset for them to return a value.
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
    [CreateAssetMenu(fileName = nameof(CupChestSheet), menuName = "Sheets/" + nameof(CupChestSheet))]
    public class CupChestSheet : Sheet<CupChestRecord>
    {
        /// <summary>
        /// When this flag is set, WorksheetName returns the worksheetName field; otherwise it
        /// returns the default tab name.
        /// </summary>
        [SerializeField] private bool overrideWorksheetName;
        [SerializeField, HideIf(nameof(overrideWorksheetName), false)] private string worksheetName;

        /// <summary>
        /// Caches the asset loaded by Instance for later calls.
        /// </summary>
        private static CupChestSheet instance;

        public override string DocumentUrl { get { return "https://docs.google.com/spreadsheets/d/ECONOMY_SPREADSHEET_ID/edit#gid=1778304129"; } }
        public override string WorksheetName { get { return overrideWorksheetName ? worksheetName : "CupChest"; } }
        public override bool IsTransposed { get { return false; } }

        /// <summary>
        /// This field is NonSerialized, so it is never written into the asset and starts empty on
        /// every load. OnEnable rebuilds it from the records.
        /// </summary>
        [NonSerialized]
        private readonly Dictionary<int, CupChestRecord> cacheKeyToRecord = new Dictionary<int, CupChestRecord>();

        // Accessing the default sheet data from code.
        public static CupChestSheet Instance
        {
            // The asset is loaded from a Resources folder, using the class name as the path. If
            // nothing is found, the getter logs an error and returns null. Because instance stays
            // null, the next call tries the load again.
            get
            {
                if (instance == null)
                {
                    instance = (CupChestSheet)Resources.Load(typeof(CupChestSheet).Name);
                    if (instance == null)
                        Debug.LogError("There is no CupChestSheet asset! Or it is not located in resources");              
                }

                return instance;
            }
        }

        private void OnEnable()
        {
            // Outside play mode the dictionary is left empty, so the indexer and ContainsKey find
            // nothing while editing.
            if (!Application.isPlaying) return;

            for (int i = 0; i < records.Count; i++)
            {
                // The first row with a given chest wins. For rows with chests 3, 5 and 3, the
                // dictionary holds 3 and 5, and the second 3 is logged and skipped.
                if (cacheKeyToRecord.ContainsKey(records[i].Chest))
                {
                    Debug.LogError("Chest is not a primary key as there are multiple records with the same value");
                    continue;
                }

                cacheKeyToRecord.Add(records[i].Chest, records[i]);
            }
        }

        /// <summary>
        /// Returns null after logging an error when the key is absent. Use ContainsKey first if a
        /// missing key is expected.
        /// </summary>
        public CupChestRecord this[int key]
        {
            get
            {
                if (cacheKeyToRecord.TryGetValue(key, out CupChestRecord record)) return record;
                Debug.LogErrorFormat("Item named '{0}' has no data in the CupChestSheet sheet", key);
                return null;
            }
        }

        public bool ContainsKey(int key)
        {
            return cacheKeyToRecord.ContainsKey(key);
        }

        /// <summary>
        /// Each getter indexes Instance and reads one column. The key must be present, because the
        /// indexer returns null for an unknown key.
        /// </summary>
        public static int GetSoftCurrency(int key) { return Instance[key].SoftCurrency; }
		public static int GetHardCurrency(int key) { return Instance[key].HardCurrency; }
		public static int GetCarCardUncommon(int key) { return Instance[key].CarCardUncommon; }
		public static int GetCarCardRare(int key) { return Instance[key].CarCardRare; }
		public static int GetCarCardEpic(int key) { return Instance[key].CarCardEpic; }
		public static int GetCarCardLegendary(int key) { return Instance[key].CarCardLegendary; }
		public static int GetCustomizationItemUncommon(int key) { return Instance[key].CustomizationItemUncommon; }
		public static int GetCustomizationItemRare(int key) { return Instance[key].CustomizationItemRare; }
		public static int GetCustomizationItemEpic(int key) { return Instance[key].CustomizationItemEpic; }
		public static int GetCustomizationItemLegendary(int key) { return Instance[key].CustomizationItemLegendary; }
		public static int GetCarSkinUncommon(int key) { return Instance[key].CarSkinUncommon; }
		public static int GetCarSkinRare(int key) { return Instance[key].CarSkinRare; }
		public static int GetCarSkinEpic(int key) { return Instance[key].CarSkinEpic; }
		public static int GetCarSkinLegendary(int key) { return Instance[key].CarSkinLegendary; }
    }
}
