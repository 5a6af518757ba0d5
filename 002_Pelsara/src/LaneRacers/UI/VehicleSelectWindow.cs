/*
 * Builds the vehicle selection list. For every vehicle category except AI, it gathers that
 * category's collectable, non-AI vehicle configs with the player's data for each and hands them to
 * a per-category container. Each category's title and container are created on first refresh and
 * cached, so later refreshes reuse them. Clicking an unlocked vehicle makes it the current
 * selection, marks save data dirty and asks the race controller to add the player vehicle again.
 * While shown, the window refreshes on each PlayerVehicleInitEvent, wires the back button, and
 * flags the upgrade button when the selected vehicle has enough duplicates; hiding undoes the
 * subscriptions.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Camera;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.LaneRacers.UI.Widgets;
using System.Collections.Generic;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.Localizations;
using TMPro;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class VehicleSelectWindow : MonoBehaviour, IOnWindowShow, IOnWindowHide
    {
        // dependencies
        [Inject] private IWindowService windowService;
        [Inject] private CameraController cameraController;
        [Inject] private BasePlayerDataService playerDataService;
        [Inject] private IEventTracker eventTracker;
        [Inject] private RaceController raceController;
        [Inject] private TutorialService tutorialService;

        // settings
        [Header("Scroll View")]
        [SerializeField] private RectTransform scrollContent;
        [SerializeField] private UiCollectablesTitle titlePrefab;
        [SerializeField] private ButtonSubPrefab backButton;
        [SerializeField] private ButtonSubPrefab upgradeButton;
        [SerializeField] private UiCollectableContainer collectablesContainer;

        // state
        private Dictionary<VehicleType, UiCollectableContainer> containers;

        /// <summary>
        /// Mono Awake
        /// </summary>
        private void Awake()
        {
            ServiceInjector.InjectInto(this);

            // Created once and kept across show and hide, so each category's UI is instantiated
            // only once for the object's lifetime.
            this.containers = new Dictionary<VehicleType, UiCollectableContainer>();
        }

        /// <summary>
        /// IOnWindowShow
        /// </summary>
        public void OnWindowShow()
        {
            // Added on each show and removed in OnWindowHide; without the removal, a click would
            // run the handler once for every past show.
            this.backButton.OnClickEvent += OnBackButtonClick;
            
            this.eventTracker.Listen<PlayerVehicleInitEvent>(OnNewPlayerVehicle);

            UpdateView();
        }

        /// <summary>
        /// OnBackButtonClick
        /// </summary>
        private void OnBackButtonClick()
        {
            this.windowService.Close(WindowID.VehicleOverviewWindow, false);
        }

        /// <summary>
        /// IOnWindowHide
        /// </summary>
        public void OnWindowHide()
        {
            this.backButton.OnClickEvent -= OnBackButtonClick;
            
            this.eventTracker.ReleaseAll(this);
        }

        private void OnNewPlayerVehicle(PlayerVehicleInitEvent data)
        {
            UpdateView();
        }
        
        /// <summary>
        /// UpdateView
        /// </summary>
        private void UpdateView()
        {
            for (int i = 0; i < VehicleType.Values.Count; i++)
            {
                // AI is skipped as a category, and UpdateView(category) also drops AI configs
                // found inside other categories.
                if (VehicleType.Values[i] == VehicleType.AI)
                {
                    continue;
                }

                UpdateView(VehicleType.Values[i]);
            }

            // Runs after all categories are refreshed.
            UpdateUpgradeButtonState();
        }

        private void UpdateUpgradeButtonState()
        {
            VehicleConfig selectedVehicle = this.playerDataService.PlayerData.CurrentSelectedVehicle;
            VehicleData vehicleData = this.playerDataService.PlayerData.VehicleCollection.Get(selectedVehicle);

            // The alert depends only on duplicates; unlike UpgradeVehicleWindow, soft currency is
            // not checked here.
            bool updateAvailable = vehicleData.HasEnoughDuplicates();
            this.upgradeButton.Instance.SetAlertActive(updateAvailable);
        }

        /// <summary>
        /// UpdateView
        /// </summary>
        private void UpdateView(VehicleType category)
        {
            // Rebuilt on every refresh, so each view reflects the current configs and player data.
            Dictionary<ICollectableConfig, Collectable> collectables = new Dictionary<ICollectableConfig, Collectable>();
            
            for (int i = 0; i < VehicleConfig.Values.Count; i++)
            {
                VehicleConfig config = VehicleConfig.Values[i];
                // Keeps only configs of this category that are neither AI nor flagged as
                // non-collectable.
                if (config.Category != category || config.IsAIConfig || !config.Collectable)
                {
                    continue;
                }
                
                VehicleData vehicleData = this.playerDataService.PlayerData.VehicleCollection.Get(VehicleConfig.Values[i]);
                // Dictionary.Add throws if a config appears twice in VehicleConfig.Values.
                collectables.Add(config, vehicleData);
            }

            // The first refresh of a category appends its title and container to scrollContent, so
            // the order of VehicleType.Values decides the on-screen order.
            if (!this.containers.TryGetValue(category, out UiCollectableContainer container))
            {
                container = InstantiateContainer(category);
            }

            container.UpdateView(collectables);
            // Every category's container receives the same selected config, whichever category it
            // belongs to.
            container.SetSelected(this.playerDataService.PlayerData.CurrentSelectedVehicle);
        }

        /// <summary>
        /// InstantiateContainer
        /// </summary>
        private UiCollectableContainer InstantiateContainer(VehicleType category)
        {
            UiCollectablesTitle categoryTitle = Instantiate(titlePrefab, scrollContent);
            categoryTitle.Text.text = category.LocalizationKey.Localize();
            categoryTitle.gameObject.SetActive(true);
            
            UiCollectableContainer containerInstance = Instantiate(collectablesContainer, scrollContent);
            // The click handler is attached once, when the container is created.
            containerInstance.OnClickEvent += OnCollectableClick;
            containerInstance.gameObject.SetActive(true);
            
            this.containers[category] = containerInstance;
            
            return containerInstance;
        }

        /// <summary>
        /// OnCollectableClick
        /// </summary>
        private void OnCollectableClick(ICollectableConfig config, Collectable collectable)
        {
            // Null or locked entries ignore clicks, so a locked vehicle cannot become the
            // selection.
            if (collectable == null || collectable.State == CollectableState.Locked)
            {
                return;
            }

            this.playerDataService.PlayerData.CurrentSelectedVehicle = config as VehicleConfig;
            this.playerDataService.SetDirty(); // save

            // Called only after the new selection is stored in player data and marked dirty.
            this.raceController.AddPlayerVehicle();
        }
    }
}
