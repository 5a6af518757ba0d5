/*
 * Binds a cup's challenge list to a data sheet. The registry entry is resolved lazily like the
 * other enum items, and Records turns the serialized sheet into cup challenge records that
 * ChallengeConfig.GetChallenge consumes.
 */
using System.Collections.Generic;
using Pelsara.Framework.Enums;
using Pelsara.Framework.Sheets;
using Pelsara.LaneRacers.Metagame.Challenges;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Cups
{
    public class CupChallengesConfig : EnumItem
    {
        private static CupChallengesConfigs values;
        public static CupChallengesConfigs Values
        {
            get
            {
                if (values == null)
                {
                    values = (CupChallengesConfigs)EnumRegistry.GetEnum("fefbc7b0445581d449d7a87fda8648e8");
                }
                return values;
            }
        }

        private static CupChallengesConfig cupOneConfig;
        public static CupChallengesConfig CupOneConfig
        {
            get
            {
                if (cupOneConfig == null && Values != null)
                {
                    cupOneConfig = (CupChallengesConfig)Values.GetEnumItem("0a57d4b928f51474fb99ccc143ca2380");
                }
                return cupOneConfig;
            }
        }

        [SerializeField] private Sheet configSheet;
        /// <summary>
        /// Does not cache: each access calls GetRecordsAs on the sheet again, so repeated reads
        /// repeat that conversion.
        /// </summary>
        public List<ICupChallengeConfigRecord> Records => configSheet.GetRecordsAs<ICupChallengeConfigRecord>();
    }
}
