/*
 * Exposes the difficulty worksheet as a sheet asset that is loaded lazily through Instance. It
 * adds no keyed lookup, so rows are read only through the Sheet base.
 */
using UnityEngine;
using System;
using Pelsara.Framework.Sheets;
using Pelsara.LaneRacers.Sheets;
using Pelsara.Framework.Attributes;

namespace Pelsara.LaneRacers.Sheets
{
	[Serializable]
    [CreateAssetMenu(fileName = nameof(DifficultySheet), menuName = "Sheets/" + nameof(DifficultySheet))]
    public class DifficultySheet : Sheet<DifficultyRecord>
    {
        [SerializeField] private bool overrideWorksheetName;
        [SerializeField, HideIf(nameof(overrideWorksheetName), false)] private string worksheetName;

        private static DifficultySheet instance;

        public override string DocumentUrl { get { return "https://docs.google.com/spreadsheets/d/DIFFICULTY_SPREADSHEET_ID/"; } }
        /// <summary>
        /// The default tab name is used unless the override flag is set.
        /// </summary>
        public override string WorksheetName { get { return overrideWorksheetName ? worksheetName : "Difficulty"; } }
        public override bool IsTransposed { get { return false; } }

        // Accessing the default sheet data from code.
        public static DifficultySheet Instance
        {
            // Loads from Resources by class name on first use. If the asset is missing, the getter
            // logs an error and returns null, and it retries on the next call.
            get
            {
                if (instance == null)
                {
                    instance = (DifficultySheet)Resources.Load(typeof(DifficultySheet).Name);
                    if (instance == null)
                        Debug.LogError("There is no DifficultySheet asset! Or it is not located in resources");              
                }

                return instance;
            }
        }
    }
}
