/*
 * Lists the trails available to the currently selected vehicle in a collectable container and
 * applies the one the player clicks. On window initialization the services are injected and the
 * container's click event is subscribed. Each time the window shows, the container is refilled
 * with the allowed trails and their saved data, and the vehicle's current trail is marked
 * selected. A click on an unlocked entry stores the trail on the vehicle's save data, marks the
 * save dirty, calls AddPlayerVehicle on the race controller, moves the selection and dispatches a
 * trail-change event.
 */
using System.Collections.Generic;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Trail;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.UI.Events;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class VehicleTrailsView : MonoBehaviour, IOnWindowShow, IOnWindowInitialized
    {    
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
            // The cast holds because OnWindowShow fills the container only with TrailConfig keys.
            vehicleData.SelectedTrail = (TrailConfig)config;
            playerDataService.SetDirty();            

            raceController.AddPlayerVehicle();
            container.SetSelected(vehicleData.SelectedTrail);
            
            globalDispatcher.Dispatch(this, new VehicleCustomizationEvents.UserChangedTrailEvent(vehicle, vehicleData.SelectedTrail));
        }

        public void OnWindowShow()
        {
            VehicleConfig vehicle = playerDataService.PlayerData.CurrentSelectedVehicle;
            VehicleData vehicleData = playerDataService.PlayerData.VehicleCollection.Get(vehicle);
            Dictionary<ICollectableConfig, Collectable> collectables = new Dictionary<ICollectableConfig, Collectable>();            
            for (int i = 0; i < Enum<TrailConfig>.Values.Count; i++)
            {
                TrailConfig trail = Enum<TrailConfig>.Values[i];
                // A trail with LevelLockType.Vehicle is listed only for the vehicle whose
                // TrailReward it is; for example, vehicle A with TrailReward T shows T, while
                // vehicle B skips T. Trails with any other lock type are listed for every vehicle.
                if(trail.LevelLockType == LevelLockType.Vehicle && vehicle.TrailReward != trail)
                {
                    continue;
                }

                VehicleTrailData trailData = playerDataService.PlayerData.VehicleTrailCollection.Get(trail);
                // Each enum value is visited once, so Add never meets a duplicate key.
                collectables.Add(trail, trailData);
            }            

            container.UpdateView(collectables);
            container.SetSelected(vehicleData.SelectedTrail);
        }
    }
}
