/*
 * Holds global gameplay settings as a transposed sheet asset loaded from Resources and read
 * through a lazily cached Instance. The one setting here, the nitro burndown rate, comes from the
 * first record.
 */
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Sheets;
using UnityEngine;

namespace Pelsara.LaneRacers.Sheets
{
    [CreateAssetMenu(fileName = nameof(SettingsSheet), menuName = "Sheets/" + nameof(SettingsSheet))]
    [System.Serializable]
    public class SettingsSheet : Sheet<SettingsRecord>
    {
        [SerializeField]
        private bool overrideWorksheetName = false;

        [SerializeField, HideIf("overrideWorksheetName", false)]
        private string worksheetName;

        public override string DocumentUrl => "https://sheets.example/d/settings-document/edit?usp=sharing";

        public override string WorksheetName => overrideWorksheetName ? worksheetName : "Settings";

        public override bool IsTransposed => true;

        private static SettingsSheet instance;

        /// <summary>
        /// Loads and caches the asset on first use. When the asset is missing, it logs, returns
        /// null and tries again on the next access.
        /// </summary>
        public static SettingsSheet Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load<SettingsSheet>(nameof(SettingsSheet));
                    if (instance == null)
                    {
                        Debug.LogError($"There is no {nameof(SettingsSheet)} asset! Or it is not located in resources");
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Reads only record 0, so the sheet is expected to yield a single settings record. A
        /// missing asset makes this throw.
        /// </summary>
        public static float NitroBoostBurndownPerSecond => Instance[0].NitroBoostBurndownPerSecond;
    }

    [System.Serializable]
    public class SettingsRecord
    {
        [SerializeField, Column(Name = "Nitro Boost Burndown Per Second")]
        private float nitroBoostBurndownPerSecond;

        public float NitroBoostBurndownPerSecond => nitroBoostBurndownPerSecond;
    }
}
