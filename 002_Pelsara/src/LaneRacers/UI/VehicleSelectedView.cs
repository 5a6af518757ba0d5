/*
 * Fills the selected-vehicle panel with the localized name and three stat sliders for nitro, speed
 * and power, each showing the vehicle's public stat at its level divided by 65. ShowLevelPreview
 * sets preview progress for another level and puts that level's skin reward on the player vehicle.
 * DisableLevelPreview clears the preview bars and reapplies the remembered skin. UpdateView also
 * starts the player vehicle's preview effects, which OnWindowHide stops. Each stat button toggles
 * a tooltip anchored at a child named TooltipRect of its slider, found on first click and cached.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.Localizations;
using Pelsara.Localizations.UI;
using UnityEngine;
using UnityEngine.UI;
using Pelsara.LaneRacers.EventTracking;

namespace Pelsara.LaneRacers.UI
{
    public class VehicleSelectedView : MonoBehaviour, IOnWindowHide
    {
        /// <summary>
        /// Divisor that turns public stat values into slider progress, so a speed of 39 gives 0.6.
        /// </summary>
        private const float MAX_STAT_VALUE = 65f;
        
        [Inject] private BasePlayerDataService playerDataService;
        [Inject] private RaceController raceController;
        [Inject] private IEventTracker dispatcher;
        
        [SerializeField] private TextMeshProLocalization vehicleName;
        [SerializeField] private VehicleStatSlider nitroSlider;
        [SerializeField] private VehicleStatSlider speedSlider;
        [SerializeField] private VehicleStatSlider powerSlider;
        [SerializeField] private Button nitroButton;
        [SerializeField] private Button speedButton;
        [SerializeField] private Button powerButton;
        
        // cache
        private RectTransform nitroTransform;
        private RectTransform speedTransform;
        private RectTransform powerTransform;

        // state
        private VehicleSkin previousSkin;

        /// <summary>
        /// Mono Awake
        /// </summary>
        private void Awake()
        {
            ServiceInjector.InjectInto(this);

            this.nitroButton.onClick.AddListener(OnNitroClick);
            this.speedButton.onClick.AddListener(OnSpeedClick);
            this.powerButton.onClick.AddListener(OnPowerClick);
        }

        /// <summary>
        /// UpdateView
        /// </summary>
        public void UpdateView()
        {
            VehicleConfig config = this.playerDataService.PlayerData.CurrentSelectedVehicle;
            VehicleData configData = this.playerDataService.PlayerData.VehicleCollection.Get(config);

            // The slider's UpdateView also hides its preview bar, so a full refresh clears any
            // preview progress.
            this.nitroSlider.UpdateView(config, config.GetPublicNitroValue(configData.VehicleLevel)/MAX_STAT_VALUE);
            this.speedSlider.UpdateView(config, config.GetPublicSpeedValue(configData.VehicleLevel)/MAX_STAT_VALUE);
            this.powerSlider.UpdateView(config, config.GetPublicPowerValue(configData.VehicleLevel)/MAX_STAT_VALUE);

            this.vehicleName.Key = config.LocalizationKey;

            this.raceController.PlayerVehicle.EffectsController.PreviewEffects();
        }

        public void ShowLevelPreview(int previewLevel)
        {
            VehicleConfig config = this.playerDataService.PlayerData.CurrentSelectedVehicle;

            this.nitroSlider.SetPreviewProgress(config.GetPublicNitroValue(previewLevel)/MAX_STAT_VALUE);
            this.speedSlider.SetPreviewProgress(config.GetPublicSpeedValue(previewLevel)/MAX_STAT_VALUE);
            this.powerSlider.SetPreviewProgress(config.GetPublicPowerValue(previewLevel)/MAX_STAT_VALUE);

            VehicleData vehicleData = this.playerDataService.PlayerData.VehicleCollection.Get(config);

            // Only a level with a skin reward changes the vehicle's look; other levels only move
            // the preview bars.
            VehicleSkin previewSkin = config.GetVehicleSkinReward(previewLevel);
            if (previewSkin != null)
            {
                previewSkin.Apply(this.raceController.PlayerVehicle, config);
            }

            // Recorded whether or not a preview skin was applied, so DisableLevelPreview reapplies
            // the vehicle's selected skin whenever one is set.
            this.previousSkin = vehicleData.SelectedSkin;
        }

        public void DisableLevelPreview()
        {
            VehicleConfig config = this.playerDataService.PlayerData.CurrentSelectedVehicle;
            
            // Zero falls below float.Epsilon in SetPreviewProgress, which hides each preview bar.
            this.nitroSlider.SetPreviewProgress(0);
            this.speedSlider.SetPreviewProgress(0);
            this.powerSlider.SetPreviewProgress(0);

            if (this.previousSkin != null)
            {
                this.previousSkin.Apply(this.raceController.PlayerVehicle, config);
            }

            this.previousSkin = null;
        }

        /// <summary>
        /// IOnWindowHide
        /// </summary>
        public void OnWindowHide()
        {
            // Stops the effects that UpdateView started with PreviewEffects.
            this.raceController.PlayerVehicle.EffectsController.StopAllEffects();
        }

        /// <summary>
        /// OnNitroClick
        /// </summary>
        private void OnNitroClick()
        {
            // The ?? assignment runs Find only until the transform is cached; if no TooltipRect
            // child exists, the field stays null and the search repeats on the next click.
            OnStatClick(LocalizationKeys.TooltipNitro, this.nitroTransform ?? (this.nitroTransform = (RectTransform)this.nitroSlider.transform.Find("TooltipRect")));
        }

        /// <summary>
        /// OnSpeedClick
        /// </summary>
        private void OnSpeedClick()
        {
            OnStatClick(LocalizationKeys.TooltipSpeed, this.speedTransform ?? (this.speedTransform = (RectTransform)this.speedSlider.transform.Find("TooltipRect")));
        }

        /// <summary>
        /// OnPowerClick
        /// </summary>
        private void OnPowerClick()
        {
            // The power button opens the TooltipBoost text.
            OnStatClick(LocalizationKeys.TooltipBoost, this.powerTransform ?? (this.powerTransform = (RectTransform)this.powerSlider.transform.Find("TooltipRect")));
        }

        /// <summary>
        /// OnStatClick
        /// </summary>
        private void OnStatClick(LocalizationKey localizationKey, RectTransform source)
        {
            // Passes only the text and the anchor, whereas perk tooltips also pass ability
            // parameters.
            this.dispatcher.Dispatch(this, new ToggleTooltipEvent(localizationKey.Localized, source));
        }
    }
}
