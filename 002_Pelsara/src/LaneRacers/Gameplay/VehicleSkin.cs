/*
 * Defines a vehicle skin item. Static properties look up named skins in a shared registry the
 * first time they are read. Each skin instance holds parallel arrays that pair vehicle configs
 * with a body material and an optional preview texture. To build a preview, it asks the player
 * data service which vehicle is selected, then either returns a stored texture or builds one from
 * the matching material's layer colors through the reward service's blit material. Apply and
 * CanApplyToVehicle find the material for a given vehicle config. Rarity drives both the duplicate
 * cost and which random-skin reward config is chosen.
 */
using System;
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.UI.Widgets;
using UnityEngine;
using UnityEngine.UI;
using Pelsara.LaneRacers.Extensions;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.Metagame.RewardWheel;

namespace Pelsara.LaneRacers.Gameplay
{
    /// <summary>
    /// Skin items are also collectables: enabling one in play mode passes it to CollectableUtility
    /// for unlock information, and its duplicate cost comes from the serialized rarity unless
    /// overridden.
    /// </summary>
    public class VehicleSkin : EnumItem, ICollectableConfig
    {
        /// <summary>
        /// Cached registry result; it stays null until EnumRegistry returns a non-null library, so
        /// a failed lookup is retried on the next access.
        /// </summary>
        private static VehicleSkinLibrary values;
        public static VehicleSkinLibrary Values
        {
            get
            {
                if (values == null)
                {
                    values = (VehicleSkinLibrary)EnumRegistry.GetEnum(
                        "b4bab35e89fb58144ab6a54ccc04a0d0");
                }

                return values;
            }
        }
        private static VehicleSkin _default;
        public static VehicleSkin Default
        {
            get
            {
                // Returns null without caching while the library is unavailable; once the item is
                // found it is cached and GetEnumItem is not called again.
                if (_default == null && Values != null)
                {
                    _default = (VehicleSkin)Values.GetEnumItem(
                        "2630fa759b8de6545812c7fdc1dd7a66");
                }

                return _default;
            }
        }

        /// <summary>
        /// Every named skin below repeats the Default pattern: a lazily filled static field keyed
        /// by a fixed string, returning null until both the library and the item resolve.
        /// </summary>
        private static VehicleSkin classic001Upgrade1;
        public static VehicleSkin Classic001Upgrade1
        {
            get
            {
                if (classic001Upgrade1 == null && Values != null)
                {
                    classic001Upgrade1 = (VehicleSkin)Values.GetEnumItem(
                        "77f54bf3d848ebc48afafb4701963f6a");
                }

                return classic001Upgrade1;
            }
        }

        private static VehicleSkin classic002Upgrade1;
        public static VehicleSkin Classic002Upgrade1
        {
            get
            {
                if (classic002Upgrade1 == null && Values != null)
                {
                    classic002Upgrade1 = (VehicleSkin)Values.GetEnumItem(
                        "e3ffa0ec046ffa2428bbe53dd402863f");
                }

                return classic002Upgrade1;
            }
        }

        private static VehicleSkin classic003Upgrade1;
        public static VehicleSkin Classic003Upgrade1
        {
            get
            {
                if (classic003Upgrade1 == null && Values != null)
                {
                    classic003Upgrade1 = (VehicleSkin)Values.GetEnumItem(
                        "c293fed7173bf764aaa0e13009bf5bba");
                }

                return classic003Upgrade1;
            }
        }

        private static VehicleSkin classic004Upgrade1;
        public static VehicleSkin Classic004Upgrade1
        {
            get
            {
                if (classic004Upgrade1 == null && Values != null)
                {
                    classic004Upgrade1 = (VehicleSkin)Values.GetEnumItem(
                        "b435c0828d6644d8aa15b6c3f95890a3");
                }

                return classic004Upgrade1;
            }
        }

        private static VehicleSkin racer001Upgrade1;
        public static VehicleSkin Racer001Upgrade1
        {
            get
            {
                if (racer001Upgrade1 == null && Values != null)
                {
                    racer001Upgrade1 = (VehicleSkin)Values.GetEnumItem(
                        "47c60b93cd28e274cbf5574008374ce2");
                }

                return racer001Upgrade1;
            }
        }

        private static VehicleSkin racer002Upgrade1;
        public static VehicleSkin Racer002Upgrade1
        {
            get
            {
                if (racer002Upgrade1 == null && Values != null)
                {
                    racer002Upgrade1 = (VehicleSkin)Values.GetEnumItem(
                        "53bdf515186309a45840c3f70cc987fa");
                }

                return racer002Upgrade1;
            }
        }

        private static VehicleSkin racer003Upgrade1;
        public static VehicleSkin Racer003Upgrade1
        {
            get
            {
                if (racer003Upgrade1 == null && Values != null)
                {
                    racer003Upgrade1 = (VehicleSkin)Values.GetEnumItem(
                        "a0b938e6ff5f06a4d919e2b6c7acfe9d");
                }

                return racer003Upgrade1;
            }
        }

        private static VehicleSkin offroad001Upgrade1;
        public static VehicleSkin Offroad001Upgrade1
        {
            get
            {
                if (offroad001Upgrade1 == null && Values != null)
                {
                    offroad001Upgrade1 = (VehicleSkin)Values.GetEnumItem(
                        "686b27621f386a940a8a8cd5731969b1");
                }

                return offroad001Upgrade1;
            }
        }

        private static VehicleSkin offroad002Upgrade1;
        public static VehicleSkin Offroad002Upgrade1
        {
            get
            {
                if (offroad002Upgrade1 == null && Values != null)
                {
                    offroad002Upgrade1 = (VehicleSkin)Values.GetEnumItem(
                        "31aa3dff9d63c444bb885d09b412b138");
                }

                return offroad002Upgrade1;
            }
        }

        private static VehicleSkin offroad003Upgrade1;
        public static VehicleSkin Offroad003Upgrade1
        {
            get
            {
                if (offroad003Upgrade1 == null && Values != null)
                {
                    offroad003Upgrade1 = (VehicleSkin)Values.GetEnumItem(
                        "3aa7c3f2a9d3a8b4bbca0baf21cb95f1");
                }

                return offroad003Upgrade1;
            }
        }

        private static VehicleSkin greenSkin;
        public static VehicleSkin GreenSkin
        {
            get
            {
                if (greenSkin == null && Values != null)
                {
                    greenSkin = (VehicleSkin)Values.GetEnumItem(
                        "3d11c56f3e36dca4da24ce5d540f1409");
                }

                return greenSkin;
            }
        }

        private static VehicleSkin yellowPurpleSkin;
        public static VehicleSkin YellowPurpleSkin
        {
            get
            {
                if (yellowPurpleSkin == null && Values != null)
                {
                    yellowPurpleSkin = (VehicleSkin)Values.GetEnumItem(
                        "b0ba1bba8108f604db07e602cfba0d74");
                }

                return yellowPurpleSkin;
            }
        }

        private static VehicleSkin zigzag;
        public static VehicleSkin Zigzag
        {
            get
            {
                if (zigzag == null && Values != null)
                {
                    zigzag = (VehicleSkin)Values.GetEnumItem(
                        "adf861549c9157743b6ec27dc1191142");
                }

                return zigzag;
            }
        }

        private static VehicleSkin caustics;
        public static VehicleSkin Caustics
        {
            get
            {
                if (caustics == null && Values != null)
                {
                    caustics = (VehicleSkin)Values.GetEnumItem(
                        "f0010a00ba0703d4e9b653e5f2060c93");
                }

                return caustics;
            }
        }

        private static VehicleSkin leopard;
        public static VehicleSkin Leopard
        {
            get
            {
                if (leopard == null && Values != null)
                {
                    leopard = (VehicleSkin)Values.GetEnumItem(
                        "18ffb523d1a76344583e0d78a9e9abf2");
                }

                return leopard;
            }
        }

        private static VehicleSkin cow;
        public static VehicleSkin Cow
        {
            get
            {
                if (cow == null && Values != null)
                {
                    cow = (VehicleSkin)Values.GetEnumItem(
                        "40cf32fcc7288f1479f722482e2af867");
                }

                return cow;
            }
        }

        private static VehicleSkin camo;
        public static VehicleSkin Camo
        {
            get
            {
                if (camo == null && Values != null)
                {
                    camo = (VehicleSkin)Values.GetEnumItem(
                        "17ad669a76c92c340998d4dc6195feb0");
                }

                return camo;
            }
        }

        private static VehicleSkin space;

        public static VehicleSkin Space
        {
            get
            {
                if (space == null && Values != null)
                {
                    space = (VehicleSkin)Values.GetEnumItem(
                        "a247cc436107e534f808c642c596f208");
                }

                return space;
            }
        }

        [SerializeField] private Rarity rarity;
        public Rarity Rarity => rarity;
        /// <summary>
        /// vehicles, materials and previewTextures are parallel arrays, so index i in each belongs
        /// to the same vehicle; reordering one without the others pairs a vehicle with the wrong
        /// material or preview.
        /// </summary>
        [SerializeField] private VehicleConfig[] vehicles;
        [SerializeField] private Material[] materials;
        /// <summary>
        /// Entries may be null or the array may be shorter than vehicles; GetPreviewTexture then
        /// falls back to building a texture from the material.
        /// </summary>
        [SerializeField] private Texture2D[] previewTextures;
        [SerializeField] private string localizationKey;
        public string LocalizationKey => localizationKey;
        [SerializeField] private CupID cupRewardId;
        public CupID CupRewardId => cupRewardId;
        [SerializeField] private bool previewIfNotOwned;
        public bool PreviewIfNotOwned => previewIfNotOwned;
        /// <summary>
        /// Only values above zero take effect; the default -1, or 0, leaves the rarity-based cost
        /// in place. Example: 250 returns 250, while 0 returns the rarity cost.
        /// </summary>
        [SerializeField] private int duplicateCostOverride = -1;
        public LevelLockType LevelLockType { get; set; }
        public int LevelLock { get; set; }
        public VehicleConfig[] Vehicles => vehicles;
        /// <summary>
        /// Used both to test whether a snapshot's material already uses this shader and to find the
        /// shader when a new material is needed, so one name serves both steps.
        /// </summary>
        private const string PREVIEW_SHADER_NAME = "LaneRacers/UI/Skin Preview";

        /// <summary>
        /// Read through Reference on each use; supplies the currently selected vehicle for
        /// previews.
        /// </summary>
        private Framework.Core.ServiceLocator.ServiceReference<BasePlayerDataService>
            dataService;

        /// <summary>
        /// Supplies the shared blit material used to render skin previews from layered materials.
        /// </summary>
        private Framework.Core.ServiceLocator.ServiceReference<RewardService>
            rewardService;

        /// <summary>
        /// Builds the preview for the player's currently selected vehicle: a stored preview texture
        /// wins, otherwise the matching material is blitted, and null is returned when the selected
        /// vehicle is not in vehicles or has no material slot.
        /// </summary>
        public Texture2D GetPreviewTexture()
        {
            var vehicle = dataService.Reference.PlayerData.CurrentSelectedVehicle;
            int index = Array.IndexOf(vehicles, vehicle);
            // Index -1 (vehicle not listed) or an index past the end of previewTextures yields
            // null here rather than throwing, and execution continues to the material path.
            var previewTexture = index >= 0 && previewTextures != null && index < previewTextures.Length
                ? previewTextures[index]
                : null;
            if (previewTexture != null)
            {
                return previewTexture;
            }
            // With index -1 or too few materials there is nothing to render, so null is returned;
            // CreatePreview then falls back to the first material.
            if (materials == null || index < 0 || index >= materials.Length)
            {
                return null;
            }

            var skinTexture = materials[index].GetTexture("_Skin");
            // The blit material is a single instance taken from the reward service, and its three
            // colors are overwritten on every call, so they must be set right before the Blit that
            // reads them.
            var material = rewardService.Reference.SkinBlitMaterialInstance;
            // The skin material's three layer colors map to the R, G and B channel colors that the
            // blit material applies to the _Skin texture.
            material.SetColor("_ColorR", materials[index].GetColor("_Layer01R"));
            material.SetColor("_ColorG", materials[index].GetColor("_Layer02G"));
            material.SetColor("_ColorB", materials[index].GetColor("_Layer03B"));
            return skinTexture.Blit(material);
        }

        /// <summary>
        /// Unity calls OnEnable in the editor too, so the isPlaying check limits the unlock lookup
        /// to play mode.
        /// </summary>
        private void OnEnable()
        {
            if (Application.isPlaying)
            {
                CollectableUtility.FindUnlockInformation(this);
            }
        }

        /// <summary>
        /// Fills a snapshot image with the skin preview. When no ready texture is available, it
        /// shows the raw _Skin texture of the first material through the preview shader, tinted by
        /// the layer colors.
        /// </summary>
        public void CreatePreview(SnapshotImage snapshot)
        {
            var previewTexture = GetPreviewTexture();
            if (previewTexture != null)
            {
                snapshot.Load(previewTexture);
            }
            else
            {
                // Always the first material, whatever vehicle is selected, so this path needs at
                // least one entry in materials.
                var material = materials[0];
                // Reuses the snapshot's existing material when it already has the preview shader,
                // so repeated previews do not create a new Material each time; otherwise a fresh
                // one is made from the shader found by name.
                var snapshotMaterial = snapshot.material.shader.name == PREVIEW_SHADER_NAME
                    ? snapshot.material
                    : new Material(Shader.Find(PREVIEW_SHADER_NAME));
                snapshotMaterial.SetColor("_Primary", material.GetColor("_Layer01R"));
                snapshotMaterial.SetColor("_Secondary", material.GetColor("_Layer02G"));
                snapshotMaterial.SetColor("_Tertiary", material.GetColor("_Layer03B"));
                snapshot.material = snapshotMaterial;
                // The _Skin texture is cast to Texture2D, so the material must hold a Texture2D
                // there.
                snapshot.Load((Texture2D)material.GetTexture("_Skin"));
            }
        }

        /// <summary>
        /// True only when config is listed in vehicles and its paired material entry is not null.
        /// </summary>
        public bool CanApplyToVehicle(VehicleConfig config)
        {
            return GetMatchingMaterial(config) != null;
        }

        public int GetDuplicateCost(Collectable collectable)
        {
            if (duplicateCostOverride > 0)
            {
                return duplicateCostOverride;
            }
            return rarity.GetVehicleSkinDuplicateCost();
        }

        /// <summary>
        /// Sets the body renderer's sharedMaterial, so the skin material asset itself is assigned
        /// rather than a per-renderer copy. With no matching material, a warning is logged and the
        /// renderer keeps its current material.
        /// </summary>
        public void Apply(Vehicle vehicle, VehicleConfig config)
        {
            var material = GetMatchingMaterial(config);
            if (material == null)
            {
                Debug.LogWarningFormat("Skin {0} is not available for vehicle {1}", this, config);
                return;
            }

            var renderer = vehicle.VisualsController.GetBodyRenderer();
            renderer.sharedMaterial = material;
        }

        /// <summary>
        /// Linear scan of vehicles: the first equal entry wins and its same-index material is
        /// returned, which may itself be null. Example: vehicles [A, B] with materials [M1, M2]
        /// gives M2 for B and null for C.
        /// </summary>
        private Material GetMatchingMaterial(VehicleConfig config)
        {
            for (int i = 0; i < vehicles.Length; i++)
            {
                if (vehicles[i] == config)
                {
                    return materials[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Maps the skin's rarity to the random car skin reward config of the same tier; any rarity
        /// other than Epic, Legendary, Rare or Uncommon returns null, so callers must handle a
        /// missing config.
        /// </summary>
        public RewardConfig GetRandomConfigByRarity()
        {
            if (Rarity == Rarity.Epic)
            {
                return RewardConfig.RandomCarSkinEpic;
            }
            if (Rarity == Rarity.Legendary)
            {
                return RewardConfig.RandomCarSkinLegendary;
            }
            if (Rarity == Rarity.Rare)
            {
                return RewardConfig.RandomCarSkinRare;
            }
            if (Rarity == Rarity.Uncommon)
            {
                return RewardConfig.RandomCarSkinUncommon;
            }
            return null;
        }
    }
}
