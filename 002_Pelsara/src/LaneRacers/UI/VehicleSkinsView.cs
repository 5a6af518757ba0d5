/*
 * Lists the skins that fit the currently selected vehicle in a collectable container and applies
 * the one the player clicks. On window initialization the services are injected and the
 * container's click event is subscribed. Each time the window shows, the container is refilled
 * with every skin that passes CanApplyToVehicle, paired with its saved data, and the vehicle's
 * current skin is marked selected. A click on an unlocked entry stores that skin on the vehicle's
 * save data, marks the save dirty, calls AddPlayerVehicle on the race controller, moves the
 * selection and dispatches a skin-change event.
 */
using System.Collections.Generic;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.LaneRacers.UI.Events;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class VehicleSkinsView : MonoBehaviour, IOnWindowShow, IOnWindowInitialized
    {
        [Inject] private TutorialService tutorialService;
        [Inject] private BasePlayerDataService playerDataService;
        [Inject] private RaceController raceController;
        [Inject] private IEventTracker globalDispatcher;

        [SerializeField] private UiCollectableContainer container;       

        public void OnWindowInitialized(Window window)
        {
            // The [Inject] fields stay unset until this runs, so OnWindowShow and clicks depend on
            // initialization coming first.
            ServiceInjector.InjectInto(this);
            container.OnClickEvent += OnClickEvent;
        }

        private void OnDestroy()
        {
            // Unity's null check also covers a container that has already been destroyed.
            if(container != null)
            {
                container.OnClickEvent -= OnClickEvent;
            }                       
        }

        private void OnClickEvent(ICollectableConfig config, Collectable collectable)
        {
            // Clicks on missing or locked entries are ignored, so no save data changes.
            if (collectable == null || collectable.State != CollectableState.Unlocked)
            {                
                return;
            }

            VehicleConfig vehicle = playerDataService.PlayerData.CurrentSelectedVehicle;
            VehicleData vehicleData = playerDataService.PlayerData.VehicleCollection.Get(vehicle);
            // The cast holds because OnWindowShow fills the container only with VehicleSkin keys.
            vehicleData.SelectedSkin = (VehicleSkin)config;
            playerDataService.SetDirty();            

            raceController.AddPlayerVehicle();
            container.SetSelected(vehicleData.SelectedSkin);
            
            globalDispatcher.Dispatch(this, new VehicleCustomizationEvents.UserChangedSkinEvent(vehicle, vehicleData.SelectedSkin));
        }

        public void OnWindowShow()
        {
            VehicleConfig vehicle = playerDataService.PlayerData.CurrentSelectedVehicle;
            VehicleData vehicleData = playerDataService.PlayerData.VehicleCollection.Get(vehicle);
            Dictionary<ICollectableConfig, Collectable> collectables = new Dictionary<ICollectableConfig, Collectable>();
            // Each enum value is visited once, which keeps Dictionary.Add below from meeting a
            // duplicate key.
            for (int i = 0; i < Enum<VehicleSkin>.Values.Count; i++)
            {
                VehicleSkin skin = Enum<VehicleSkin>.Values[i];
                if(!skin.CanApplyToVehicle(vehicle))
                {
                    continue;
                }

                VehicleSkinData skinData = playerDataService.PlayerData.VehicleSkinCollection.Get(skin);
                collectables.Add(skin, skinData);
            }           

            container.UpdateView(collectables);
            container.SetSelected(vehicleData.SelectedSkin);
        }
    }
}
