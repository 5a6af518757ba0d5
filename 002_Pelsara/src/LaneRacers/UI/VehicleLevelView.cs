/*
 * Shows one row of a vehicle's upgrade track, and the row's place among its siblings decides which
 * level it stands for. UpdateView compares that level with the selected vehicle's current level
 * and sorts the row into one of three states. Each state has its own colours, checkmark and
 * progress bar. It also fills in the preview picture, the description and the level label for that
 * level's upgrade type. The state stored by UpdateView then decides whether a click shows a
 * tooltip, so UpdateView must run before clicks mean anything.
 */
using System;
using DG.Tweening;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.UI.Widgets;
using Pelsara.Localizations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Slider = UnityEngine.UI.Slider;

namespace Pelsara.LaneRacers.UI
{
    public class VehicleLevelView : MonoBehaviour
    {
        /// <summary>
        /// Filled by ServiceInjector.InjectInto in Awake, so these are null before Awake has run.
        /// </summary>
        [Inject] private BasePlayerDataService dataService;
        [Inject] private RaceController raceController;
        [Inject] private IEventTracker dispatcher;
        
        [Header("Content")]
        [SerializeField] private TextMeshProUGUI description;
        [SerializeField] private TextMeshProUGUI levelText;
        [SerializeField] private LocalizationKey levelLocalizationKey;
        [SerializeField] private RectTransform upgradeButtonPivot;
        [SerializeField] private SnapshotImage previewImage;
        [SerializeField] private Image trailBackground;
        [SerializeField] private Image checkmarkImage;
        /// <summary>
        /// Indexed by the integer value of UpgradeType, so the array order must follow the enum.
        /// </summary>
        [EnumAsIndex(typeof(UpgradeType))]
        [SerializeField] private Texture2D[] defaultUpgradeSprites;
        [SerializeField] private Button button;
        
        [Header("StateVisuals")]
        [SerializeField] private Graphic backgroundGraphic;
        [SerializeField] private ItemSettings achievedItemSettings;
        [SerializeField] private ItemSettings purchaseItemSettings;
        [SerializeField] private ItemSettings futureItemSettings;
        
        [Header("ProgressBar")]
        [SerializeField] protected TextMeshProUGUI progressText;
        [SerializeField] protected Slider progressSlider;

        /// <summary>
        /// Set only by UpdateView; until the first call it holds the enum's default, Archived, so
        /// clicks do nothing.
        /// </summary>
        private State state;
        /// <summary>
        /// True only for the row one above the vehicle's level, i.e. the next level to earn.
        /// </summary>
        private bool isCurrentLevel;
        /// <summary>
        /// Captured once in Awake, so every refresh resizes from the same base size and the perk
        /// shrink never builds up.
        /// </summary>
        private Vector2 originalPreviewSize;
        private RectTransform cachedRectTransform;

        /// <summary>
        /// Fetched lazily and kept; the cast throws if this object has no RectTransform.
        /// </summary>
        private RectTransform RectTransform
        {
            get
            {
                if (cachedRectTransform == null)
                {
                    cachedRectTransform = (RectTransform) transform;
                }

                return cachedRectTransform;
            }
        }

        public RectTransform UpgradeButtonPivot => upgradeButtonPivot;

        /// <summary>
        /// Both properties read live player data on each use, so they follow a change of selected
        /// vehicle without any caching.
        /// </summary>
        private VehicleConfig SelectedVehicle => dataService.PlayerData.CurrentSelectedVehicle;
        private VehicleData VehicleData => dataService.PlayerData.VehicleCollection.Get(SelectedVehicle);
        
        private void Awake()
        {
            ServiceInjector.InjectInto(this);

            // Must run before any UpdateView, which resets the preview to this size.
            originalPreviewSize = previewImage.rectTransform.sizeDelta;

            button.onClick.AddListener(OnClick);
        }

        private void OnDestroy ()
        {
            button.onClick.RemoveListener(OnClick);
        }

        /// <summary>
        /// Only Locked rows show a tooltip; achieved and purchasable rows ignore clicks. The
        /// tooltip is anchored to this row's RectTransform.
        /// </summary>
        private void OnClick()
        {
            if (state != State.Locked)
            {
                return;
            }

            switch (VehicleConfig.GetUpgradeType(GetViewIndex()))
            {
                case UpgradeType.None:
                    break;
                case UpgradeType.StatBoost:
                    dispatcher.Dispatch(this,
                        new ToggleTooltipEvent(LocalizationKeys.TooltipItemIncreaseStats.Localized, RectTransform));
                    break;
                case UpgradeType.PerkUnlock:
                    dispatcher.Dispatch(this,
                        new ToggleTooltipEvent(LocalizationKeys.TooltipItemPerk.Localized, RectTransform));
                    break;
                case UpgradeType.SkinUnlock:
                    dispatcher.Dispatch(this,
                        new ToggleTooltipEvent(LocalizationKeys.TooltipItemCustomSkin.Localized, RectTransform));
                    break;
                case UpgradeType.TrailUnlock:
                    dispatcher.Dispatch(this,
                        new ToggleTooltipEvent(LocalizationKeys.TooltipItemCustomTrail.Localized, RectTransform));
                    break;
                // Any UpgradeType value outside the listed cases throws instead of failing
                // silently.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Sibling index is 0-based and levels are 1-based, so the first child row is level 1.
        /// </summary>
        private int GetViewIndex()
        {
            return transform.GetSiblingIndex() + 1;
        }

        /// <summary>
        /// Example with vehicle level 3: rows 1 to 3 are Archived and get a checkmark. Row 4 is the
        /// current level: it is Purchasable if HasEnoughDuplicates, otherwise Locked with a
        /// progress bar. Rows 5 and up are Locked with no bar.
        /// </summary>
        public void UpdateView()
        {
            int viewIndex = GetViewIndex();
            int vehicleLevel = VehicleData.VehicleLevel;
            isCurrentLevel = viewIndex == vehicleLevel + 1;

            if (viewIndex <= vehicleLevel)
            {
                state = State.Archived;
                SetAchievedGraphics();
            }
            else if (isCurrentLevel && VehicleData.HasEnoughDuplicates())
            {
                state = State.Purchasable;
                SetPurchaseGraphics();
            }
            else
            {
                state = State.Locked;
                SetFutureGraphics(VehicleData, SelectedVehicle);
            }

            checkmarkImage.gameObject.SetActive(viewIndex <= vehicleLevel);
            SetPreviewImage();
            SetUpgradeText(viewIndex);
            
            // Produces the localized label followed by the level number, e.g. the label then " 4".
            levelText.text = $"{levelLocalizationKey.Localized} {viewIndex}";
        }

        private void SetAchievedGraphics()
        {
            SetItemSettings(achievedItemSettings);
            progressSlider.gameObject.SetActive(false);
        }

        private void SetPurchaseGraphics()
        {
            SetItemSettings(purchaseItemSettings);
            
            progressSlider.gameObject.SetActive(false);
        }

        /// <summary>
        /// The first argument is the vehicle's VehicleData and the second its VehicleConfig, which
        /// supplies the duplicate cost for that data.
        /// </summary>
        private void SetFutureGraphics(VehicleData selectedVehicle, VehicleConfig vehicleData)
        {
            SetItemSettings(futureItemSettings);

            // Only the current-level row shows progress; locked rows further ahead keep the bar
            // hidden.
            progressSlider.gameObject.SetActive(isCurrentLevel);

            if (isCurrentLevel)
            {
                progressText.text = $"{selectedVehicle.Duplicates.Amount}/{vehicleData.GetDuplicateCost(selectedVehicle)}";
                // The float cast keeps the ratio fractional: 3 duplicates of a cost of 5 shows
                // "3/5" and sets the slider to 0.6.
                progressSlider.value = (float) selectedVehicle.Duplicates.Amount / vehicleData.GetDuplicateCost(selectedVehicle);
            }
        }

        private void SetItemSettings(ItemSettings itemSettings)
        {
            backgroundGraphic.color = itemSettings.BackgroundColor;
            levelText.color = itemSettings.LevelTextColor;
            description.color = itemSettings.DescriptionColor;
        }

        /// <summary>
        /// StatBoost and PerkUnlock load an icon and force white. Skin and trail rewards draw their
        /// own preview. UpgradeType.None changes nothing, so the previous image stays.
        /// </summary>
        private void SetPreviewImage()
        {
            var upgradeType = VehicleConfig.GetUpgradeType(GetViewIndex());
            if (upgradeType == UpgradeType.StatBoost)
            {
                previewImage.Load(defaultUpgradeSprites[(int)upgradeType]);
                previewImage.color = Color.white;
                previewImage.rectTransform.sizeDelta = originalPreviewSize;
            }
            else if (upgradeType == UpgradeType.PerkUnlock)
            {
                previewImage.Load(SelectedVehicle.GetPerkIcon(GetViewIndex()));
                previewImage.color = Color.white;
                // Perk icons are drawn 20 units smaller in each dimension than the base size.
                previewImage.rectTransform.sizeDelta = originalPreviewSize - (Vector2.one * 20);
            }
            else if (upgradeType == UpgradeType.SkinUnlock)
            {
                SelectedVehicle.SkinReward.CreatePreview(previewImage);
                previewImage.rectTransform.sizeDelta = originalPreviewSize;
            }
            else if (upgradeType == UpgradeType.TrailUnlock)
            {
                SelectedVehicle.TrailReward.CreatePreview(previewImage);
                previewImage.rectTransform.sizeDelta = originalPreviewSize;
            }

            // The trail backdrop shows only behind trail previews.
            trailBackground.gameObject.SetActive(upgradeType == UpgradeType.TrailUnlock);
        }

        /// <summary>
        /// Receives the row's view index, not the vehicle's current level.
        /// </summary>
        private void SetUpgradeText(int vehicleLevel)
        {
            description.text = SelectedVehicle.GetLocalizationTypeText(vehicleLevel);
        }
        
        private enum State
        {
            Archived,
            Purchasable,
            Locked
        }
        
        [Serializable]
        private class ItemSettings
        {
            public Color BackgroundColor = Color.white;
            public Color LevelTextColor = Color.white;
            public Color DescriptionColor = Color.white;
        }
    }
}
