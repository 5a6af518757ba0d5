/*
 * Exposes the wheel loot table worksheet as a sheet asset that is loaded lazily through Instance,
 * with no keyed lookup of its own.
 */
using UnityEngine;
using System;
using Pelsara.Framework.Sheets;
using Pelsara.LaneRacers.Sheets;
using Pelsara.Framework.Attributes;

namespace Pelsara.LaneRacers.Sheets
{
	[Serializable]
    [CreateAssetMenu(fileName = nameof(LtWSheet), menuName = "Sheets/" + nameof(LtWSheet))]
    public class LtWSheet : Sheet<LtWRecord>
    {
        [SerializeField] private bool overrideWorksheetName;
        [SerializeField, HideIf(nameof(overrideWorksheetName), false)] private string worksheetName;

        private static LtWSheet instance;

        public override string DocumentUrl { get { return "https://docs.google.com/spreadsheets/d/WHEELS_SPREADSHEET_ID/edit#gid=69162658"; } }
        /// <summary>
        /// The default tab name is used unless the override flag is set, in which case the
        /// serialized worksheetName is returned.
        /// </summary>
        public override string WorksheetName { get { return overrideWorksheetName ? worksheetName : "Lt - W"; } }
        public override bool IsTransposed { get { return false; } }

        // Accessing the default sheet data from code.
        public static LtWSheet Instance
        {
            // Loads the asset from Resources by class name. If it is absent, the getter logs an
            // error and returns null, and the load is tried again on the next call.
            get
            {
                if (instance == null)
                {
                    instance = (LtWSheet)Resources.Load(typeof(LtWSheet).Name);
                    if (instance == null)
                        Debug.LogError("There is no LtWSheet asset! Or it is not located in resources");              
                }

                return instance;
            }
        }
    }
}
