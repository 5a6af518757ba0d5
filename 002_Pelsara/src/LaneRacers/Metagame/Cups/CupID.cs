/*
 * Identifies a cup as a registry enum item carrying its icon. The collection and the first cup are
 * looked up lazily by fixed identifier and cached, and CustomizationItem refers to a cup through
 * its CupRewardId.
 */
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Cups
{
    public class CupID : EnumItem
    {
        private static CupIDs values;
        public static CupIDs Values
        {
            get
            {
                if (values == null)
                {
                    values = (CupIDs)EnumRegistry.GetEnum("1eee044f5be7a6e43bf15ea1f31e09c6");
                }
                return values;
            }
        }

        private static CupID cup1;
        public static CupID Cup1
        {
            get
            {
                if (cup1 == null && Values != null)
                {
                    cup1 = (CupID)Values.GetEnumItem("efc3c68b734e06849ab5e417a5259019");
                }
                return cup1;
            }
        }

        /// <summary>
        /// Serialized per cup asset and exposed read-only through CupIcon.
        /// </summary>
        [SerializeField] private Sprite cupIcon;
        public Sprite CupIcon => cupIcon;
    }
}
