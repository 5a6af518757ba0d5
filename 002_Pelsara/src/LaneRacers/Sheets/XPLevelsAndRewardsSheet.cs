/*
 * Exposes a spreadsheet-backed asset of per-level XP records through static lookups. Every static
 * helper goes through Instance, which loads the asset from Resources on first use. Level lookups
 * scan for a record whose ActualLevel matches and otherwise return the final record. The current-
 * and next-level helpers read the player's level from the player data service.
 */
using System;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Sheets;
using Pelsara.LaneRacers.PlayerSaveData;
using UnityEngine;
using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;

namespace Pelsara.LaneRacers.Sheets
{
    [Serializable, CreateAssetMenu(menuName = "Sheets/" + nameof(XPLevelsAndRewardsSheet), fileName = nameof(XPLevelsAndRewardsSheet))]
    public class XPLevelsAndRewardsSheet : Sheet<XPLevelsAndRewardsRecord>
    {
        /// <summary>
        /// Read by the current- and next-level helpers to get the player's level amount.
        /// </summary>
        private static ServiceReference<BasePlayerDataService> playerDataService;

        [SerializeField] private bool overrideWorksheetName;
        /// <summary>
        /// Shown in the inspector depending on overrideWorksheetName, and read only when that flag
        /// is set.
        /// </summary>
        [HideIf(nameof(overrideWorksheetName), false), SerializeField] private string worksheetName;

        public override string DocumentUrl => "https://docs.google.com/spreadsheets/d/SPREADSHEET_ID/edit?usp=sharing";
        public override string WorksheetName => overrideWorksheetName ? worksheetName : "XP Levels and Rewards";
        public override bool IsTransposed => false;

        private static XPLevelsAndRewardsSheet instance;
        public static XPLevelsAndRewardsSheet Instance
        {
            get
            {
                // The load happens on first access. If the asset is missing, an error is logged,
                // null is returned, and the next access tries the load again.
                if (instance == null)
                {
                    instance = Resources.Load<XPLevelsAndRewardsSheet>(nameof(XPLevelsAndRewardsSheet));

                    if (instance == null)
                    {
                        Debug.LogError("There is no XPLevelsAndRewardsSheet asset! Or it is not located in resources");
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Counts all records but one, e.g. 11 records give 10.
        /// </summary>
        public static int GetTotalLevelsCount() => Instance.Count - 1;
        public static int GetExperience(int level) => GetRecord(level).ExperiencePoints;

        /// <summary>
        /// Scans linearly for the first record whose ActualLevel equals targetLevel. With no match,
        /// including levels past the table, the last record is returned instead.
        /// </summary>
        public static XPLevelsAndRewardsRecord GetRecord(int targetLevel)
        {
            for (int i = 0; i < Instance.Count; i++)
            {
                var record = Instance[i];

                if (record.ActualLevel == targetLevel)
                {
                    return record;
                }
            }

            return Instance.Last();
        }

        /// <summary>
        /// Asks for level Count, e.g. level 10 for 10 records; if no record carries that level, the
        /// scan falls through to the last record anyway.
        /// </summary>
        public static XPLevelsAndRewardsRecord GetLastRecord() => GetRecord(Instance.Count);
        public static XPLevelsAndRewardsRecord GetCurrentLevelRecord() => GetRecord(playerDataService.Reference.PlayerData.PlayerLevel.Amount);
        /// <summary>
        /// Adds one to the player's level; past the top level, GetRecord's fallback returns the
        /// last record.
        /// </summary>
        public static XPLevelsAndRewardsRecord GetNextLevelRecord() => GetRecord(playerDataService.Reference.PlayerData.PlayerLevel.Amount + 1);
    }
}
