/*
 * Exposes the "Cup One Config" worksheet as a sheet asset that is loaded lazily through Instance.
 * It builds no key lookup of its own, so its rows are reached only through what the Sheet base
 * provides.
 */
using UnityEngine;
using System;
using Pelsara.Framework.Sheets;
using Pelsara.LaneRacers.Sheets;
using Pelsara.Framework.Attributes;

namespace Pelsara.LaneRacers.Sheets
{
	[Serializable]
    [CreateAssetMenu(fileName = nameof(CupOneConfigSheet), menuName = "Sheets/" + nameof(CupOneConfigSheet))]
    public class CupOneConfigSheet : Sheet<CupOneConfigRecord>
    {
        [SerializeField] private bool overrideWorksheetName;
        [SerializeField, HideIf(nameof(overrideWorksheetName), false)] private string worksheetName;

        private static CupOneConfigSheet instance;

        public override string DocumentUrl { get { return "https://docs.google.com/spreadsheets/d/CUPS_SPREADSHEET_ID/edit#gid=192440927"; } }
        /// <summary>
        /// The default tab name is used unless the override flag is set, in which case the
        /// serialized worksheetName is returned.
        /// </summary>
        public override string WorksheetName { get { return overrideWorksheetName ? worksheetName : "Cup One Config"; } }
        public override bool IsTransposed { get { return false; } }

        // Accessing the default sheet data from code.
        public static CupOneConfigSheet Instance
        {
            // Loads the asset from Resources by class name and caches it. A missing asset logs an
            // error and yields null, and later calls try the load again.
            get
            {
                if (instance == null)
                {
                    instance = (CupOneConfigSheet)Resources.Load(typeof(CupOneConfigSheet).Name);
                    if (instance == null)
                        Debug.LogError("There is no CupOneConfigSheet asset! Or it is not located in resources");              
                }

                return instance;
            }
        }
    }
}
