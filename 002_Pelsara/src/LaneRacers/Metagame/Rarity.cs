/*
 * Rarity is an enum-like asset: each instance is one rarity tier carrying its display sprites,
 * textures, particle effect, localization key and UI colour. The shared RarityLibrary and the
 * named tiers are fetched on first access from EnumRegistry and Values by fixed key strings, then
 * kept in static fields. Per-level vehicle costs come from the tier's serialized RaritySheet. The
 * flat costs and XP reward come from that sheet's first row.
 */
using Pelsara.Framework;
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.Sheets;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame
{
    public class Rarity : EnumItem
    {
        private static RarityLibrary values;

        #region Enums
        private static Rarity none;
        private static Rarity uncommon;
        private static Rarity rare;
        private static Rarity epic;
        private static Rarity legendary;

        #endregion

        [SerializeField]
        private RaritySheet raritySheet;

        public Sprite VehicleBackgroundSprite;

        public Sprite IconSprite;

        public Texture CardMotionBlurTexture;

        public GameObject RewardBackgroundParticleEffect;

        public string LocalizationKey;

        public Color UiColor = Color.white;

        public float CardRarityValue;

        #region Utilities

        /// <summary>
        /// The library is stored only once the registry returns non-null. A null result is not
        /// cached, so the next access asks the registry again.
        /// </summary>
        public static RarityLibrary Values
        {
            get
            {
                if (values == null)
                {
                    values = (RarityLibrary)EnumRegistry.GetEnum("6f925c6dac6d0694389922cd84aa52c6");
                }

                return values;
            }
        }
        public static Rarity None
        {
            get
            {
                // When Values is null the getter returns null without storing anything, and the
                // tier getters below all work the same way. A tier is therefore resolved on the
                // first access after its library exists.
                if (none == null && Values != null)
                {
                    none = (Rarity)Values.GetEnumItem("b63940e0681d2734eaa0f62143814d83");
                }

                return none;
            }
        }
        public static Rarity Uncommon
        {
            get
            {
                if (uncommon == null && Values != null)
                {
                    uncommon = (Rarity)Values.GetEnumItem("90e5ca54a503ad240a58e526f7f428d5");
                }

                return uncommon;
            }
        }
        public static Rarity Rare
        {
            get
            {
                if (rare == null && Values != null)
                {
                    rare = (Rarity)Values.GetEnumItem("71ce00fc051e0374984893499a7b4a32");
                }

                return rare;
            }
        }
        public static Rarity Epic
        {
            get
            {
                if (epic == null && Values != null)
                {
                    epic = (Rarity)Values.GetEnumItem("5b22cfaff244523458ea0dc56e8f66b5");
                }

                return epic;
            }
        }
        public static Rarity Legendary
        {
            get
            {
                if (legendary == null && Values != null)
                {
                    legendary = (Rarity)Values.GetEnumItem("d1c2dd9aa3206c344a406dc8ebee0eb1");
                }

                return legendary;
            }
        }
        #endregion

        #region Properties

        public int Order => order;

        public Color UiSliderPreviewColor => UiColor;

        /// <summary>
        /// Scales each channel of UiColor by 0.8 and forces alpha to 1. For example, UiColor (1,
        /// 0.5, 0, 0.3) gives (0.8, 0.4, 0, 1).
        /// </summary>
        public Color UiSliderColor => new Color(UiColor.r * 0.8f, UiColor.g * 0.8f, UiColor.b * 0.8f, 1.0f);

        /// <summary>
        /// Scales each channel by 0.2 with alpha fixed at 1, so the same UiColor (1, 0.5, 0) gives
        /// (0.2, 0.1, 0, 1).
        /// </summary>
        public Color UiSliderBackgroundColor => new Color(UiColor.r * 0.2f, UiColor.g * 0.2f, UiColor.b * 0.2f, 1.0f);

        #endregion
        #region Availability Checkers

        /// <summary>
        /// vehicleLevel is passed straight through as the sheet index. A return of -1 means this
        /// tier has no sheet assigned, so callers must handle negative costs.
        /// </summary>
        public int GetVehicleDuplicateCost(int vehicleLevel)
        {
            if (raritySheet == null)
            {
                return -1;
            }

            return raritySheet[vehicleLevel].VehicleDuplicateCost;
        }

        /// <summary>
        /// Follows the same rule as the duplicate cost: -1 when no sheet is assigned, otherwise the
        /// currency column of the row for vehicleLevel.
        /// </summary>
        public int GetVehicleCurrencyCost(int vehicleLevel)
        {
            if (raritySheet == null)
            {
                return -1;
            }

            return raritySheet[vehicleLevel].VehicleCurrencyCost;
        }

        /// <summary>
        /// Skins, trails, clothing and the customization XP reward do not depend on level, so these
        /// getters always read row 0 of the sheet.
        /// </summary>
        public int GetVehicleSkinDuplicateCost()
        {
            return raritySheet[0].SkinDuplicateCost;
        }

        public int GetTrailDuplicateCost()
        {
            return raritySheet[0].TrailsDuplicateCost;
        }

        public int GetClothingDuplicateCost()
        {
            return raritySheet[0].ClothingDuplicateCost;
        }

        public int GetCustomizationXpReward()
        {
            return raritySheet[0].CustomizationXPReward;
        }

        #endregion
    }

    
}
