/*
 * Describes one trail cosmetic as a registry-backed enum item. Its asset data (prefab, rarity,
 * localization key, cup reward, preview texture) is serialized and exposed through read-only
 * properties. Static properties look up the shared TrailConfigs collection and each named trail by
 * key on first use and cache them. Every named accessor depends on Values, so it returns null
 * until the registry can supply the collection. For the collectable flow, an item loads its
 * preview into a snapshot widget, prices duplicates by rarity and maps its rarity to a reward
 * config.
 */
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.UI.Widgets;
using UnityEngine;
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.Metagame.RewardWheel;

namespace Pelsara.LaneRacers.Gameplay.Trail
{
    public class TrailConfig : EnumItem, ICollectableConfig
    {
        /// <summary>
        /// These private serialized fields are filled on the asset in the Unity inspector and
        /// exposed only through getters, so other code cannot overwrite a trail's data at runtime.
        /// </summary>
        [SerializeField]
        private GameObject prefab;

        [SerializeField]
        private Rarity rarity;

        [SerializeField]
        private string localizationKey;

        [SerializeField]
        private CupID cupRewardId;

        [SerializeField]
        private Texture2D previewTexture;

        /// <summary>
        /// This value is exposed as PreviewIfNotOwned, and nothing in this class reads it.
        /// </summary>
        [SerializeField]
        private bool previewIfNotOwned;

        private static TrailConfigs values;
        public static TrailConfigs Values
        {
            get
            {
                // While the lookup returns null, it is retried on every access rather than caching
                // the null. The explicit cast throws InvalidCastException if the key resolves to a
                // collection of another type.
                if (values == null)
                    values = (TrailConfigs)EnumRegistry.GetEnum("4f4582d0f1f3e5f46b4f0f48cee47873");

                return values;
            }
        }

        /// <summary>
        /// Each named trail below follows the same pattern: a private static cache plus a getter
        /// that looks the item up by its key in Values.
        /// </summary>
        private static TrailConfig _default;
        public static TrailConfig Default
        {
            get
            {
                // The Values check returns null without a lookup while the collection is
                // unavailable. Once resolved, the item stays in the static field, so later changes
                // to the registry are not picked up.
                if (_default == null && Values != null)
                    _default = (TrailConfig)Values.GetEnumItem("8faf7451e99ffa34080d12692016b273");

                return _default;
            }
        }

        private static TrailConfig bubbles;
        public static TrailConfig Bubbles
        {
            get
            {
                if (bubbles == null && Values != null)
                    bubbles = (TrailConfig)Values.GetEnumItem("be0c2bb68d836b049bec84251693fe5e");

                return bubbles;
            }
        }

        private static TrailConfig confetti;
        public static TrailConfig Confetti
        {
            get
            {
                if (confetti == null && Values != null)
                    confetti = (TrailConfig)Values.GetEnumItem("9c990b493af7bcf46abc0847db16249f");

                return confetti;
            }
        }

        private static TrailConfig data;
        public static TrailConfig Data
        {
            get
            {
                if (data == null && Values != null)
                    data = (TrailConfig)Values.GetEnumItem("2525a7adb9d61564ab63bd9ad720dfeb");

                return data;
            }
        }

        private static TrailConfig electricity;
        public static TrailConfig Electricity
        {
            get
            {
                if (electricity == null && Values != null)
                    electricity = (TrailConfig)Values.GetEnumItem("c73acdae0c6248445b8230cad42b2236");

                return electricity;
            }
        }

        private static TrailConfig fire;
        public static TrailConfig Fire
        {
            get
            {
                if (fire == null && Values != null)
                    fire = (TrailConfig)Values.GetEnumItem("ec68920d51f59ef4f9caa9f0e48e7ea4");

                return fire;
            }
        }

        private static TrailConfig flashes;
        public static TrailConfig Flashes
        {
            get
            {
                if (flashes == null && Values != null)
                    flashes = (TrailConfig)Values.GetEnumItem("932e979a31bed1e44a7eb206905291d6");

                return flashes;
            }
        }

        private static TrailConfig flowers;
        public static TrailConfig Flowers
        {
            get
            {
                if (flowers == null && Values != null)
                    flowers = (TrailConfig)Values.GetEnumItem("d8db246d56b80f84bbd5571f8cbf0eb3");

                return flowers;
            }
        }

        private static TrailConfig hearts;
        public static TrailConfig Hearts
        {
            get
            {
                if (hearts == null && Values != null)
                    hearts = (TrailConfig)Values.GetEnumItem("2b25564a4755bad43996d05599f1fe6d");

                return hearts;
            }
        }

        private static TrailConfig laser;
        public static TrailConfig Laser
        {
            get
            {
                if (laser == null && Values != null)
                    laser = (TrailConfig)Values.GetEnumItem("90364523be4fea94193e323edee4bf9f");

                return laser;
            }
        }

        private static TrailConfig laserLarge;
        public static TrailConfig LaserLarge
        {
            get
            {
                if (laserLarge == null && Values != null)
                    laserLarge = (TrailConfig)Values.GetEnumItem("4f76a8e62f8f24d45818dcb6d2198f36");

                return laserLarge;
            }
        }

        private static TrailConfig mud;
        public static TrailConfig Mud
        {
            get
            {
                if (mud == null && Values != null)
                    mud = (TrailConfig)Values.GetEnumItem("b9ba63930da20e845b0a241aaa5bf2f0");

                return mud;
            }
        }

        private static TrailConfig rainbow;
        public static TrailConfig Rainbow
        {
            get
            {
                if (rainbow == null && Values != null)
                    rainbow = (TrailConfig)Values.GetEnumItem("b70de559bc48acd42b2367eee5c3eb35");

                return rainbow;
            }
        }

        private static TrailConfig smoke;
        public static TrailConfig Smoke
        {
            get
            {
                if (smoke == null && Values != null)
                    smoke = (TrailConfig)Values.GetEnumItem("dccd7afbca2b1384d89741bfc2624070");

                return smoke;
            }
        }

        private static TrailConfig water;
        public static TrailConfig Water
        {
            get
            {
                if (water == null && Values != null)
                    water = (TrailConfig)Values.GetEnumItem("bcd38236db12de740968e5766586dbcb");

                return water;
            }
        }

        private static TrailConfig wind;
        public static TrailConfig Wind
        {
            get
            {
                if (wind == null && Values != null)
                    wind = (TrailConfig)Values.GetEnumItem("0102f08ff0498a94f8294ec2ba1a2e70");

                return wind;
            }
        }

        public GameObject Prefab
        {
            get { return this.prefab; }
        }
        public Rarity Rarity
        {
            get { return this.rarity; }
        }
        public string LocalizationKey
        {
            get { return this.localizationKey; }
        }
        public CupID CupRewardId
        {
            get { return this.cupRewardId; }
        }
        public bool PreviewIfNotOwned
        {
            get { return this.previewIfNotOwned; }
        }

        /// <summary>
        /// Unity does not serialize auto-properties like these, so they hold runtime state with
        /// public setters and start at their defaults on each load.
        /// </summary>
        public LevelLockType LevelLockType { get; set;}
        public int LevelLock { get; set;}
        public Texture2D PreviewTexture
        {
            get { return previewTexture; }
        }

        /// <summary>
        /// Unity calls OnEnable when the asset is loaded or enabled, so this item hands itself to
        /// CollectableUtility.FindUnlockInformation each time it becomes active.
        /// </summary>
        void OnEnable()
        {
            CollectableUtility.FindUnlockInformation(this);
        }
        /// <summary>
        /// A null snapshot throws NullReferenceException. A null previewTexture is passed to Load
        /// unchanged.
        /// </summary>
        public void CreatePreview(SnapshotImage snapshot)
        {
            snapshot.Load(this.previewTexture);
        }

        /// <summary>
        /// The cost comes from this config's Rarity alone through GetTrailDuplicateCost. The
        /// collectable argument does not affect it, so every duplicate of the same trail costs the
        /// same.
        /// </summary>
        public int GetDuplicateCost(Collectable collectable)
        {
            return Rarity.GetTrailDuplicateCost();
        }

        /// <summary>
        /// Maps this trail's rarity to a random car-skin reward config. For example, a Rare trail
        /// yields RewardConfig.RandomCarSkinRare and a Legendary one yields
        /// RewardConfig.RandomCarSkinLegendary.
        /// </summary>
        public RewardConfig GetRandomConfigByRarity()
        {
            if (Rarity == Rarity.Epic)
                return RewardConfig.RandomCarSkinEpic;
            else if (Rarity == Rarity.Legendary)
                return RewardConfig.RandomCarSkinLegendary;
            else if (Rarity == Rarity.Rare)
                return RewardConfig.RandomCarSkinRare;
            else if (Rarity == Rarity.Uncommon)
                return RewardConfig.RandomCarSkinUncommon;
            // Any Rarity value other than the four checked falls through to null, so callers have
            // to handle a missing reward config.
            return null;
        }
    }
}
