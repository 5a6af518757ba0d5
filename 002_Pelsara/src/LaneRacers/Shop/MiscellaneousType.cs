/*
 * Enum-like shop item type whose collection and single SpinTokens entry are fetched lazily from
 * EnumRegistry by fixed key strings and kept in static fields.
 */
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.Shop
{
    public class MiscellaneousType : EnumItem
    {
        private static MiscellaneousTypes values;

        private static MiscellaneousType spinTokens;

        /// <summary>
        /// The collection is stored only once the registry returns non-null.
        /// </summary>
        public static MiscellaneousTypes Values
        {
            get
            {
                if (values == null)
                {
                    values = (MiscellaneousTypes)EnumRegistry.GetEnum("4e1fdf8b0849ecb4fbb639e874aaa30d");
                }

                return values;
            }
        }

        public static MiscellaneousType SpinTokens
        {
            get
            {
                // Yields null without storing anything while Values is unavailable, so a later
                // call retries.
                if (spinTokens == null && Values != null)
                {
                    spinTokens = (MiscellaneousType)Values.GetEnumItem("1274fa28bd717d442a63a28e3f38f3b7");
                }

                return spinTokens;
            }
        }
    }
}
