/*
 * Draws random reward types from the loot table rows. On the first call to SelectRandomRewards,
 * every row is copied into a WeightedList keyed by Type and weighted by Weight. That list is then
 * reused for every later call, and each call asks it for several picks at once.
 */
using UnityEngine;
using System;
using Pelsara.Framework.Sheets;
using Pelsara.LaneRacers.Sheets;
using Pelsara.Framework.Attributes;
using Pelsara.LaneRacers.Utility;

namespace Pelsara.LaneRacers.Sheets
{
	[Serializable]
    [CreateAssetMenu(fileName = nameof(LootTableSheet), menuName = "Sheets/" + nameof(LootTableSheet))]
    public class LootTableSheet : Sheet<LootTableRecord>
    {
        [SerializeField] private bool overrideWorksheetName;
        [SerializeField, HideIf(nameof(overrideWorksheetName), false)] private string worksheetName;

        private static LootTableSheet instance;

        public override string DocumentUrl { get { return "https://docs.google.com/spreadsheets/d/ECONOMY_SPREADSHEET_ID/edit#gid=383059645"; } }
        /// <summary>
        /// The default tab name is used unless the override flag is set.
        /// </summary>
        public override string WorksheetName { get { return overrideWorksheetName ? worksheetName : "Wheel - Gold"; } }
        public override bool IsTransposed { get { return false; } }

        // Accessing the default sheet data from code.
        public static LootTableSheet Instance
        {
            // Loads the asset from Resources by class name and caches it. A missing asset logs an
            // error and returns null, and the next call retries.
            get
            {
                if (instance == null)
                {
                    instance = (LootTableSheet)Resources.Load(typeof(LootTableSheet).Name);
                    if (instance == null)
                        Debug.LogError("There is no LootTableSheet asset! Or it is not located in resources");              
                }

                return instance;
            }
        }

        /// <summary>
        /// The list is built on demand and kept for the life of the object, so row changes made
        /// after the first draw are not picked up.
        /// </summary>
        private WeightedList<string> weightedLootTable;
        /// <summary>
        /// The number of results and how repeats are handled are decided by
        /// WeightedList.SelectMultipleRandom.
        /// </summary>
        public string[] SelectRandomRewards(int amount)
        {
            if (weightedLootTable == null)
                InitializeWeightedList();

            string[] randomRewards = weightedLootTable.SelectMultipleRandom(amount);
            return randomRewards;
        }

        /// <summary>
        /// Count and the integer indexer come from the Sheet base. For rows ("coins", 3) and
        /// ("gems", 1), the list holds "coins" with weight 3 and "gems" with weight 1.
        /// </summary>
        private void InitializeWeightedList()
        {
            weightedLootTable = new WeightedList<string>();

            for (int i = 0; i < Count; i++)
            {
                weightedLootTable.Add(this[i].Type, this[i].Weight);
            }
        }
    }
}
