/*
 * Describes one wearable customization piece that is both a registry-backed enum item and a
 * collectable. It holds per-body-type model parts, the slots it fits, a rarity, an optional cup
 * reward id and a duplicate-cost override. Static properties resolve the item collection and a set
 * of named items from the enum registry on first use and cache them. At runtime, ModelPrefab gets
 * the player data from the service locator, reads the selected character's body type and picks the
 * matching part through GetForBodyType; CreatePreview hands that prefab to a snapshot widget.
 * Rarity drives both the fallback duplicate cost and which random-reward config the item maps to.
 */
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.Graphics.Character;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.Metagame.RewardWheel;
using Pelsara.LaneRacers.PlayerSaveData;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Characters
{
    /// <summary>
    /// Being both an EnumItem and an ICollectableConfig lets the same asset be looked up by
    /// registry identifier and handled as a collectable.
    /// </summary>
    public class CustomizationItem : EnumItem, ICollectableConfig
    {
        /// <summary>
        /// EnumMask presents Slots as a mask in the inspector, so more than one CharacterSlot value
        /// can be set on a single item.
        /// </summary>
        [SerializeField]
        [EnumMask(typeof(CharacterSlot))]
        public CharacterSlot Slots;
        /// <summary>
        /// One part per body type; GetForBodyType picks between these two, and leaving one
        /// unassigned makes HasForBodyType report false for that body type.
        /// </summary>
        [SerializeField] public ModelPart femalePart;
        [SerializeField] public ModelPart malePart;
        /// <summary>
        /// Kept private and exposed read-only through the Rarity property, which GetDuplicateCost
        /// and GetRandomConfigByRarity read.
        /// </summary>
        [SerializeField] private Rarity rarity;
        [SerializeField] private CupID cupRewardId;
        [SerializeField] private bool previewIfNotOwned;
        /// <summary>
        /// Only values above zero count as an override; the default -1, and also 0, fall through to
        /// the rarity-based cost in GetDuplicateCost.
        /// </summary>
        [SerializeField] private int duplicateCostOverride = -1;

        private static CustomizationItems values;
        /// <summary>
        /// Resolved from EnumRegistry by its fixed identifier on first read and cached; if the
        /// registry returns null, the next read tries again.
        /// </summary>
        public static CustomizationItems Values
        {
            get
            {
                if (values == null)
                {
                    values = (CustomizationItems)EnumRegistry.GetEnum("64475f9f8235f4479a7c283260c239fa");
                }
                return values;
            }
        }

        private static CustomizationItem cupHatCowboy;
        /// <summary>
        /// Each named item below follows the same pattern: it is fetched from Values by a fixed
        /// identifier, cast to CustomizationItem and cached in its field. While Values is null the
        /// getter returns null and caches nothing, so a later call can still succeed.
        /// </summary>
        public static CustomizationItem CupHatCowboy
        {
            get
            {
                if (cupHatCowboy == null && Values != null)
                {
                    cupHatCowboy = (CustomizationItem)Values.GetEnumItem("96c62f389578c894da4b012e7ec7b2f7");
                }
                return cupHatCowboy;
            }
        }

        private static CustomizationItem cupHatFreedom;
        public static CustomizationItem CupHatFreedom
        {
            get
            {
                if (cupHatFreedom == null && Values != null)
                {
                    cupHatFreedom = (CustomizationItem)Values.GetEnumItem("cd7445bce139ba9449132ee49eedb6d2");
                }
                return cupHatFreedom;
            }
        }

        private static CustomizationItem cupHatTruckerInterstate;
        public static CustomizationItem CupHatTruckerInterstate
        {
            get
            {
                if (cupHatTruckerInterstate == null && Values != null)
                {
                    cupHatTruckerInterstate = (CustomizationItem)Values.GetEnumItem("f44679547942544739a921ae220cbb20");
                }
                return cupHatTruckerInterstate;
            }
        }

        private static CustomizationItem cupPantsCowboy;
        public static CustomizationItem CupPantsCowboy
        {
            get
            {
                if (cupPantsCowboy == null && Values != null)
                {
                    cupPantsCowboy = (CustomizationItem)Values.GetEnumItem("73ad6d486ca046140ac8bbfca6f29bfa");
                }
                return cupPantsCowboy;
            }
        }

        private static CustomizationItem cupPantsStarSpanglesShorts;
        public static CustomizationItem CupPantsStarSpanglesShorts
        {
            get
            {
                if (cupPantsStarSpanglesShorts == null && Values != null)
                {
                    cupPantsStarSpanglesShorts = (CustomizationItem)Values.GetEnumItem("34cc013a921f5438dbe8dae7daad4389");
                }
                return cupPantsStarSpanglesShorts;
            }
        }

        private static CustomizationItem cupShirtBaseballDodgers;
        public static CustomizationItem CupShirtBaseballDodgers
        {
            get
            {
                if (cupShirtBaseballDodgers == null && Values != null)
                {
                    cupShirtBaseballDodgers = (CustomizationItem)Values.GetEnumItem("2fcf334fdb6c3d74eb1217da37d5fccc");
                }
                return cupShirtBaseballDodgers;
            }
        }

        private static CustomizationItem cupShirtCowboy;
        public static CustomizationItem CupShirtCowboy
        {
            get
            {
                if (cupShirtCowboy == null && Values != null)
                {
                    cupShirtCowboy = (CustomizationItem)Values.GetEnumItem("c2c2727a5f06cac4e9f39c3e5d1aad50");
                }
                return cupShirtCowboy;
            }
        }

        private static CustomizationItem cupShirtTieDie;
        public static CustomizationItem CupShirtTieDie
        {
            get
            {
                if (cupShirtTieDie == null && Values != null)
                {
                    cupShirtTieDie = (CustomizationItem)Values.GetEnumItem("6e255adaf33eb1c44b0f4ab7c8f0cd92");
                }
                return cupShirtTieDie;
            }
        }

        private static CustomizationItem defaultGloves;
        /// <summary>
        /// Like the other named entries, the Default items are only accessors for registry items;
        /// this class gives them no separate behaviour.
        /// </summary>
        public static CustomizationItem DefaultGloves
        {
            get
            {
                if (defaultGloves == null && Values != null)
                {
                    defaultGloves = (CustomizationItem)Values.GetEnumItem("a3dfaedc28d6f40faa7f3dcbf37f18d6");
                }
                return defaultGloves;
            }
        }

        private static CustomizationItem defaultHat;
        public static CustomizationItem DefaultHat
        {
            get
            {
                if (defaultHat == null && Values != null)
                {
                    defaultHat = (CustomizationItem)Values.GetEnumItem("a1a0f806d1581470b8f9cfa24f0f606a");
                }
                return defaultHat;
            }
        }

        private static CustomizationItem defaultPants;
        public static CustomizationItem DefaultPants
        {
            get
            {
                if (defaultPants == null && Values != null)
                {
                    defaultPants = (CustomizationItem)Values.GetEnumItem("e1aa5f579899045828fa05c9398f2858");
                }
                return defaultPants;
            }
        }

        private static CustomizationItem defaultShirt;
        public static CustomizationItem DefaultShirt
        {
            get
            {
                if (defaultShirt == null && Values != null)
                {
                    defaultShirt = (CustomizationItem)Values.GetEnumItem("47da564b28832440a9e480d1c18aaff2");
                }
                return defaultShirt;
            }
        }

        private static CustomizationItem hatArmy;
        public static CustomizationItem HatArmy
        {
            get
            {
                if (hatArmy == null && Values != null)
                {
                    hatArmy = (CustomizationItem)Values.GetEnumItem("a86202a01e71d5941b3d43e77c863d2a");
                }
                return hatArmy;
            }
        }

        private static CustomizationItem hatBear;
        public static CustomizationItem HatBear
        {
            get
            {
                if (hatBear == null && Values != null)
                {
                    hatBear = (CustomizationItem)Values.GetEnumItem("73a539edff80bba49b92c73e7bde14b6");
                }
                return hatBear;
            }
        }

        private static CustomizationItem hatDino;
        public static CustomizationItem HatDino
        {
            get
            {
                if (hatDino == null && Values != null)
                {
                    hatDino = (CustomizationItem)Values.GetEnumItem("cb88e359e551f2b4ba64bdf31e8d41f0");
                }
                return hatDino;
            }
        }

        private static CustomizationItem hatRedLightning;
        public static CustomizationItem HatRedLightning
        {
            get
            {
                if (hatRedLightning == null && Values != null)
                {
                    hatRedLightning = (CustomizationItem)Values.GetEnumItem("fe8049d442e4c4ea3b043e85d128335e");
                }
                return hatRedLightning;
            }
        }

        private static CustomizationItem hatShark;
        public static CustomizationItem HatShark
        {
            get
            {
                if (hatShark == null && Values != null)
                {
                    hatShark = (CustomizationItem)Values.GetEnumItem("8ae574c78ffd54a6bb54d0c2fb03b40c");
                }
                return hatShark;
            }
        }

        private static CustomizationItem hatWoolGoggle;
        public static CustomizationItem HatWoolGoggle
        {
            get
            {
                if (hatWoolGoggle == null && Values != null)
                {
                    hatWoolGoggle = (CustomizationItem)Values.GetEnumItem("9a7d48a003bc14c4f93266fb7ba59ad9");
                }
                return hatWoolGoggle;
            }
        }

        private static CustomizationItem pantsArmy;
        public static CustomizationItem PantsArmy
        {
            get
            {
                if (pantsArmy == null && Values != null)
                {
                    pantsArmy = (CustomizationItem)Values.GetEnumItem("1876acdcc09c79c448cec8131fca0fb2");
                }
                return pantsArmy;
            }
        }

        private static CustomizationItem pantsCactus;
        public static CustomizationItem PantsCactus
        {
            get
            {
                if (pantsCactus == null && Values != null)
                {
                    pantsCactus = (CustomizationItem)Values.GetEnumItem("2e768c134913b4175b0b6b9fdba14a7f");
                }
                return pantsCactus;
            }
        }

        private static CustomizationItem pantsDino;
        public static CustomizationItem PantsDino
        {
            get
            {
                if (pantsDino == null && Values != null)
                {
                    pantsDino = (CustomizationItem)Values.GetEnumItem("6383b2a90123970419e5b2a4991d970b");
                }
                return pantsDino;
            }
        }

        private static CustomizationItem pantsLightGray;
        public static CustomizationItem PantsLightGray
        {
            get
            {
                if (pantsLightGray == null && Values != null)
                {
                    pantsLightGray = (CustomizationItem)Values.GetEnumItem("66b845e069e0849f8ad060b0df407e8a");
                }
                return pantsLightGray;
            }
        }

        private static CustomizationItem pantsShark;
        public static CustomizationItem PantsShark
        {
            get
            {
                if (pantsShark == null && Values != null)
                {
                    pantsShark = (CustomizationItem)Values.GetEnumItem("119d6381cc3ca90428b305d4db96f345");
                }
                return pantsShark;
            }
        }

        private static CustomizationItem pantsSweatpantsBlue;
        public static CustomizationItem PantsSweatpantsBlue
        {
            get
            {
                if (pantsSweatpantsBlue == null && Values != null)
                {
                    pantsSweatpantsBlue = (CustomizationItem)Values.GetEnumItem("89de74e5886a2884eb58d88f23a60ae8");
                }
                return pantsSweatpantsBlue;
            }
        }

        private static CustomizationItem shirtBaseballJacketBrown;
        public static CustomizationItem ShirtBaseballJacketBrown
        {
            get
            {
                if (shirtBaseballJacketBrown == null && Values != null)
                {
                    shirtBaseballJacketBrown = (CustomizationItem)Values.GetEnumItem("63e369f336ec84893987ac8dbbf2600b");
                }
                return shirtBaseballJacketBrown;
            }
        }

        private static CustomizationItem shirtBaseballJacketRed;
        public static CustomizationItem ShirtBaseballJacketRed
        {
            get
            {
                if (shirtBaseballJacketRed == null && Values != null)
                {
                    shirtBaseballJacketRed = (CustomizationItem)Values.GetEnumItem("dd3976edb787a4e44aa57436cc0e8b4b");
                }
                return shirtBaseballJacketRed;
            }
        }

        private static CustomizationItem shirtCactus;
        public static CustomizationItem ShirtCactus
        {
            get
            {
                if (shirtCactus == null && Values != null)
                {
                    shirtCactus = (CustomizationItem)Values.GetEnumItem("bd9f7c469163e40e0b02d8cdb7ebb122");
                }
                return shirtCactus;
            }
        }

        private static CustomizationItem shirtDino;
        public static CustomizationItem ShirtDino
        {
            get
            {
                if (shirtDino == null && Values != null)
                {
                    shirtDino = (CustomizationItem)Values.GetEnumItem("e6c71fcf7d906094face0e66a9db16b7");
                }
                return shirtDino;
            }
        }

        private static CustomizationItem shirtFox;
        public static CustomizationItem ShirtFox
        {
            get
            {
                if (shirtFox == null && Values != null)
                {
                    shirtFox = (CustomizationItem)Values.GetEnumItem("561a53b7d73f74998b0073484d7e3abc");
                }
                return shirtFox;
            }
        }

        private static CustomizationItem shirtShark;
        public static CustomizationItem ShirtShark
        {
            get
            {
                if (shirtShark == null && Values != null)
                {
                    shirtShark = (CustomizationItem)Values.GetEnumItem("7c22551aef86d4415965564a3a373e8b");
                }
                return shirtShark;
            }
        }

        public CupID CupRewardId => cupRewardId;
        public Rarity Rarity => rarity;
        /// <summary>
        /// Built from the asset's Unity object name, so renaming the asset changes the key: an
        /// asset named HatDino yields "CustomizationItem.HatDino".
        /// </summary>
        public string LocalizationKey => "CustomizationItem." + name;
        /// <summary>
        /// Resolved fresh on every read: BasePlayerDataService is fetched from the service locator,
        /// the selected character's body type picks the part, and that part's VisualPrefab is
        /// returned. A part must be assigned for the selected body type, because the result of
        /// GetForBodyType is dereferenced directly.
        /// </summary>
        public GameObject ModelPrefab
        {
            get
            {
                BasePlayerDataService playerDataService = Framework.Core.ServiceLocator.ServiceLocator.Instance.GetInstance<BasePlayerDataService>(true);
                return GetForBodyType(playerDataService.PlayerData.SelectedCharacter.BodyType).VisualPrefab;
            }
        }
        public bool PreviewIfNotOwned => previewIfNotOwned;
        /// <summary>
        /// These auto-properties have public setters and are not Unity-serialized fields, so their
        /// values are set at runtime rather than stored in the asset.
        /// </summary>
        public LevelLockType LevelLockType { get; set; }
        public int LevelLock { get; set; }
     
        /// <summary>
        /// Runs each time Unity enables this asset, for example when it is loaded, and passes the
        /// item to CollectableUtility.FindUnlockInformation.
        /// </summary>
        private void OnEnable() => CollectableUtility.FindUnlockInformation(this);

        /// <summary>
        /// Cost is chosen in priority order: a positive override, then the rarity's clothing
        /// duplicate cost, then int.MaxValue when there is no rarity. For example, an override of
        /// 50 returns 50; with the default -1 and a rarity set, the rarity decides; with neither,
        /// the largest possible int is returned.
        /// </summary>
        public int GetDuplicateCost(Collectable collectable)
        {
            if (duplicateCostOverride > 0)
            {
                return duplicateCostOverride;
            }

            if (Rarity != null)
            {
                return Rarity.GetClothingDuplicateCost();
            }

            return int.MaxValue;
        }

        /// <summary>
        /// Loads the body-type-specific prefab from ModelPrefab, so the preview follows whichever
        /// character the player has selected at call time.
        /// </summary>
        public void CreatePreview(UI.Widgets.SnapshotImage snapshot)
        {
            snapshot.Load(ModelPrefab, true);
        }
        /// <summary>
        /// Only Male and Female map to a part; any other BodyType value logs a warning and returns
        /// null. A matching case can also return null without a warning when that part field is
        /// unassigned.
        /// </summary>
        public ModelPart GetForBodyType(BodyType bodyType)
        {
            switch (bodyType)
            {
                case BodyType.Male: return malePart;
                case BodyType.Female: return femalePart;
            }

            Debug.LogWarning("ModelPart does not exist for " + bodyType);
            return null;
        }
        /// <summary>
        /// True only when a part exists for the given body type; unsupported BodyType values also
        /// log the warning from GetForBodyType.
        /// </summary>
        public bool HasForBodyType(BodyType characterType) => GetForBodyType(characterType) != null;
        /// <summary>
        /// Maps Epic, Legendary, Rare and Uncommon to their random-item reward configs, checked in
        /// that order; any other rarity, including none, returns null, so callers must handle a
        /// missing config.
        /// </summary>
        public RewardConfig GetRandomConfigByRarity()
        {
            if (Rarity == Rarity.Epic)
            {
                return RewardConfig.RandomCustomizationItemEpic;
            }

            if (Rarity == Rarity.Legendary)
            {
                return RewardConfig.RandomCustomizationItemLegendary;
            }

            if (Rarity == Rarity.Rare)
            {
                return RewardConfig.RandomCustomizationItemRare;
            }

            if (Rarity == Rarity.Uncommon)
            {
                return RewardConfig.RandomCustomizationItemUncommon;
            }

            return null;
        }
    }
}
