/*
 * Perk is an enum-like asset describing one vehicle perk. The shared Perks collection, None and
 * Perk001 through Perk015 are fetched lazily from EnumRegistry and Values by fixed key strings,
 * then kept in static fields. Apply spawns the perk's PerkAbility prefab under a vehicle and hands
 * it this perk and that vehicle. Names, descriptions and the integer, percent and duration values
 * are all read from the PerksSheet row keyed by this perk.
 */
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Sheets;
using UnityEngine;

namespace Pelsara.LaneRacers.Perks
{
    public class Perk : EnumItem
    {
        /// <summary>
        /// Set only once EnumRegistry returns a non-null collection. Until then every access
        /// queries the registry again.
        /// </summary>
        private static Perks values;

        private static Perk none;
        private static Perk perk001;
        private static Perk perk002;
        private static Perk perk003;
        private static Perk perk004;
        private static Perk perk005;
        private static Perk perk006;
        private static Perk perk007;
        private static Perk perk008;
        private static Perk perk009;
        private static Perk perk010;
        private static Perk perk011;
        private static Perk perk012;
        private static Perk perk013;
        private static Perk perk014;
        private static Perk perk015;

        /// <summary>
        /// Template for the runtime behaviour. A fresh copy is instantiated on each call to Apply.
        /// </summary>
        [SerializeField] private PerkAbility perkPrefab;
        [SerializeField] private Texture2D perkIcon;

        public static Perks Values
        {
            get
            {
                if (values == null)
                {
                    values = (Perks)EnumRegistry.GetEnum("230cefe8283fb47bf92ffc7eeed5a88e");
                }

                return values;
            }
        }

        public static Perk None
        {
            get
            {
                // Returns null and stores nothing while Values is null. Each numbered perk getter
                // below follows this same lazy lookup-and-store pattern, each with its own key.
                if (none == null && Values != null)
                {
                    none = (Perk)Values.GetEnumItem("97bf88b541aaa41119dd7d1fd2ba2b40");
                }

                return none;
            }
        }

        /// <summary>
        /// Lazily resolved like None. Once found, the item is cached for the lifetime of the static
        /// field.
        /// </summary>
        public static Perk Perk001
        {
            get
            {
                if (perk001 == null && Values != null)
                {
                    perk001 = (Perk)Values.GetEnumItem("872f48825d2124bbe91ec01542520776");
                }

                return perk001;
            }
        }

        public static Perk Perk002
        {
            get
            {
                if (perk002 == null && Values != null)
                {
                    perk002 = (Perk)Values.GetEnumItem("34a6cd5a39fde4d44990cfa6a60b35c5");
                }

                return perk002;
            }
        }

        public static Perk Perk003
        {
            get
            {
                if (perk003 == null && Values != null)
                {
                    perk003 = (Perk)Values.GetEnumItem("23651bc357dd64d249d965aafabb3e27");
                }

                return perk003;
            }
        }

        public static Perk Perk004
        {
            get
            {
                if (perk004 == null && Values != null)
                {
                    perk004 = (Perk)Values.GetEnumItem("28fa1e3aea13e46eaba6c2d3bf177ae1");
                }

                return perk004;
            }
        }

        public static Perk Perk005
        {
            get
            {
                if (perk005 == null && Values != null)
                {
                    perk005 = (Perk)Values.GetEnumItem("c19ba0fd2e80e488d8ddf4c807561cc8");
                }

                return perk005;
            }
        }

        public static Perk Perk006
        {
            get
            {
                if (perk006 == null && Values != null)
                {
                    perk006 = (Perk)Values.GetEnumItem("e632f6ca57825483fb381ae72827498c");
                }

                return perk006;
            }
        }

        public static Perk Perk007
        {
            get
            {
                if (perk007 == null && Values != null)
                {
                    perk007 = (Perk)Values.GetEnumItem("0541cae72b87c486ca733fede89468e5");
                }

                return perk007;
            }
        }

        public static Perk Perk008
        {
            get
            {
                if (perk008 == null && Values != null)
                {
                    perk008 = (Perk)Values.GetEnumItem("1fc44795f520c4b13a0ec967b9c54b30");
                }

                return perk008;
            }
        }

        public static Perk Perk009
        {
            get
            {
                if (perk009 == null && Values != null)
                {
                    perk009 = (Perk)Values.GetEnumItem("3f925f967538647d5a668a4064dc0947");
                }

                return perk009;
            }
        }

        public static Perk Perk010
        {
            get
            {
                if (perk010 == null && Values != null)
                {
                    perk010 = (Perk)Values.GetEnumItem("1d2a89af7a3d744989c26fcff4f4a560");
                }

                return perk010;
            }
        }

        public static Perk Perk011
        {
            get
            {
                if (perk011 == null && Values != null)
                {
                    perk011 = (Perk)Values.GetEnumItem("33f1c25137bbe4f60b8bb1aec0c33c6f");
                }

                return perk011;
            }
        }

        public static Perk Perk012
        {
            get
            {
                if (perk012 == null && Values != null)
                {
                    perk012 = (Perk)Values.GetEnumItem("238c2c5fab0f541a996704fc62204786");
                }

                return perk012;
            }
        }

        public static Perk Perk013
        {
            get
            {
                if (perk013 == null && Values != null)
                {
                    perk013 = (Perk)Values.GetEnumItem("27926ff5d7eec40dcb370a2b6877116f");
                }

                return perk013;
            }
        }

        public static Perk Perk014
        {
            get
            {
                if (perk014 == null && Values != null)
                {
                    perk014 = (Perk)Values.GetEnumItem("7389dfb2c38d849b7afe5c795f7fc60a");
                }

                return perk014;
            }
        }

        public static Perk Perk015
        {
            get
            {
                if (perk015 == null && Values != null)
                {
                    perk015 = (Perk)Values.GetEnumItem("3d0704f94c09b43949353decdb68a476");
                }

                return perk015;
            }
        }

        public PerkAbility PerkAbility => perkPrefab;

        public Texture2D PerkIcon => perkIcon;

        /// <summary>
        /// The getter is evaluated on every use, so each name, description or value access indexes
        /// PerksSheet.Instance with this perk again. The sheet instance must be available whenever
        /// these members are read.
        /// </summary>
        private PerksRecord Config => PerksSheet.Instance[this];

        /// <summary>
        /// Every call creates another ability object, so applying the same perk twice to one
        /// vehicle leaves two instances attached. Because the copy is parented to the vehicle's
        /// transform, it is destroyed along with the vehicle.
        /// </summary>
        public void Apply(Vehicle vehicle)
        {
            PerkAbility perkAbility = Object.Instantiate(perkPrefab, vehicle.transform);
            // Initialize runs only after Instantiate returns. Any Awake or OnEnable on the prefab
            // therefore runs before the ability knows its perk or vehicle.
            perkAbility.Initialize(this, vehicle);
        }

        /// <summary>
        /// Passes the sheet's name key to the localization system, so the text follows whatever
        /// language that system currently resolves.
        /// </summary>
        public string LocalizedName => Pelsara.Localizations.Localization.Localize(Config.NAMELOCALIZATIONKEY, true, null);

        /// <summary>
        /// Looked up from the sheet and localized on each access; nothing is cached here.
        /// </summary>
        public string Description => Pelsara.Localizations.Localization.Localize(Config.DESCRIPTIONLOCALIZATIONKEY, true, null);

        /// <summary>
        /// The integer, percent and duration accessors each return one column of this perk's sheet
        /// row. How those numbers are used is left to the ability that reads them.
        /// </summary>
        public int IntegerValue()
        {
            return Config.INT;
        }

        public float PercentValue()
        {
            return Config.PERCENT;
        }

        public float DurationValue()
        {
            return Config.DURATION;
        }
    }
}
