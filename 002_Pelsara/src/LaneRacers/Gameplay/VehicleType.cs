/*
 * Defines vehicle types as registry-backed enum items. A static Values property loads the type
 * library from EnumRegistry, and named properties such as Classic, Racer, Offroad and AI fetch
 * their items from it by fixed keys and cache them. Each type carries a localization key and two
 * audio contexts.
 */
using Pelsara.Framework.Audio;
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    public class VehicleType : EnumItem
    {
        private static VehicleTypes values;

        public static VehicleTypes Values
        {
            get
            {
                // Cached only once EnumRegistry returns a non-null library; until then each access
                // repeats the lookup.
                if (values == null)
                {
                    values = (VehicleTypes)EnumRegistry.GetEnum(
                        "1b33ec8067fb86b4492277dab5e045ca");
                }

                return values;
            }
        }

        private static VehicleType classic;

        public static VehicleType Classic
        {
            get
            {
                // Returns null without caching while the library or item is unavailable; the other
                // named types below use the same lazy pattern.
                if (classic == null && Values != null)
                {
                    classic = (VehicleType)Values.GetEnumItem(
                        "2d11147ab579f4005ad166c35fa85e82");
                }

                return classic;
            }
        }

        private static VehicleType racer;

        public static VehicleType Racer
        {
            get
            {
                if (racer == null && Values != null)
                {
                    racer = (VehicleType)Values.GetEnumItem(
                        "26d77d24976734a6086a713c7d955e09");
                }

                return racer;
            }
        }

        private static VehicleType offroad;

        public static VehicleType Offroad
        {
            get
            {
                if (offroad == null && Values != null)
                {
                    offroad = (VehicleType)Values.GetEnumItem(
                        "127d04b268ed84efba7a5222be9159eb");
                }

                return offroad;
            }
        }

        private static VehicleType aI;

        public static VehicleType AI
        {
            get
            {
                if (aI == null && Values != null)
                {
                    aI = (VehicleType)Values.GetEnumItem(
                        "0465becf4c1e5994e8dac29faacc93bf");
                }

                return aI;
            }
        }

        [SerializeField]
        private string localizationKey;

        public string LocalizationKey => localizationKey;

        /// <summary>
        /// Separate contexts for low and high RPM, kept as public fields so Unity serializes them
        /// and other code can read them directly.
        /// </summary>
        [Header("Audio")]
        public AudioContext LowRpmAudioContext;

        public AudioContext HighRpmAudioContext;
    }
}
