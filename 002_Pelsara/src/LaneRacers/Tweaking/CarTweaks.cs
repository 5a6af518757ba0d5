/*
 * Debug-build helpers for driving a race by hand. In debug builds CarTweaks injects services and
 * listens for the player vehicle's init event and for debug events that grant a rocket, ram or oil
 * slick or that toggle slow time. Its tweak actions grant a rocket, ram, hover or oil slick. Each
 * grant dispatches an ability pickup event on the current vehicle's dispatcher.
 * ConsoleOpenTweakPanel hides its children on Awake and shows them again when its console command
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Opencoding.CommandHandlerSystem;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.TweakPanel;
using Pelsara.Framework.Time;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Abilities;
using static Pelsara.LaneRacers.Gameplay.AbilityPickup;
using Pelsara.LaneRacers.Gameplay.Stats;
using UnityEngine;

namespace Pelsara.LaneRacers.Tweaking {
[TweakableClass("General")]
public class CarTweaks : MonoBehaviour {

    /// <summary>
    /// While false, stat tweak registration is skipped, but the current vehicle is still stored.
    /// </summary>
    private readonly bool ENABLE_STAT_TWEAKS = false;

    [Inject] private IWindowService windowService;
    [Inject] private IEventTracker globalDispatcher;
    [Inject] private ITweakPanelService tweakPanelService;
    [Inject] private ITimeScaleController timeScaleController;
    
    private Vehicle currentVehicle;
    
    /// <summary>
    /// Objects registered with the tweak panel, kept so they can be unregistered when a new vehicle
    /// arrives.
    /// </summary>
    private List<object> tweakableObjects = new List<object>();

    private void Awake() {
        // Outside debug builds nothing is injected or subscribed, so currentVehicle stays null and
        // tweak actions return without doing anything.
        if (Debug.isDebugBuild) {
            ServiceInjector.InjectInto(this);
            
            globalDispatcher.Listen<PlayerVehicleInitEvent>(OnPlayerVehicleInitEvent);
            globalDispatcher.Listen<DebugFireRocketEvent>(OnDebugFireRocket);
            globalDispatcher.Listen<DebugFireRamEvent>(OnDebugFireRam);
            globalDispatcher.Listen<DebugSlowTimeEvent>(OnDebugSlowTime);
            globalDispatcher.Listen<DebugDropOilEvent>(OnDebugOil);
        }
    }

    private void OnPlayerVehicleInitEvent(PlayerVehicleInitEvent obj) {
        currentVehicle = obj.vehicle;
        if (ENABLE_STAT_TWEAKS) {
            SetupStatTweaks(obj.vehicle);
        }
    }

    private void SetupStatTweaks(Vehicle vehicle) {
        int index;
        // Unregisters the previous vehicle's stats first, so the panel holds only the latest
        // vehicle's.
        for (index = tweakableObjects.Count - 1; index >= 0; index--) {
            tweakPanelService.UnregisterTweakableObject(tweakableObjects[index]);
        }
        tweakableObjects.Clear();

        // Registers one stat object per StatsType value, taken from the vehicle's stats container.
        List<StatsType> statsTypes = Enum.GetValues(typeof (StatsType)).Cast<StatsType>().ToList();
        for (int i = 0; i < statsTypes.Count; i++) {
            StatsType type = statsTypes[i];
                    
            BaseStat statsContainer = vehicle.StatsContainer.GetStats(type);
            tweakableObjects.Add(statsContainer);
            tweakPanelService.RegisterTweakableObject(statsContainer);
        }
    }

    [TweakAction]
    private void PickupRocket() {
        PickupAbility(VehicleAbilityType.Rocket);
    }

    [TweakAction]
    private void PickupDrones() {
        PickupAbility(VehicleAbilityType.Ram);
    }

    [TweakAction]
    private void PickupHover() {
        PickupAbility(VehicleAbilityType.Hover);
    }

    [TweakAction]
    private void PickupOilSlick() {
        PickupAbility(VehicleAbilityType.DropOilSlick);
    }

    private void OnDebugFireRocket(DebugFireRocketEvent obj) {
        PickupAbility(VehicleAbilityType.Rocket);
    }
    
    private void OnDebugFireRam(DebugFireRamEvent data) {
        PickupAbility(VehicleAbilityType.Ram);
    }
    
    private void OnDebugOil(DebugDropOilEvent obj) {
        PickupAbility(VehicleAbilityType.DropOilSlick);
    }

    private void OnDebugSlowTime(DebugSlowTimeEvent obj) {
        // Toggles between 0.1 and 1: near 0.1 it returns to 1, and from any other scale it drops
        // to 0.1. Approximately avoids an exact float comparison.
        if (Mathf.Approximately(timeScaleController.CurrentTimeScale, 0.1f)) {
            timeScaleController.SetTimeScale(1);
        }
        else {
            timeScaleController.SetTimeScale(0.1f);
        }
    }

    private void PickupAbility(VehicleAbilityType type) {
        // No-op until a player vehicle init event has set the vehicle.
        if (currentVehicle == null) {
            return;
        }
                
        // The pickup carries a single ability entry of the requested type, weighted 100.
        currentVehicle.Dispatcher.Dispatch(this, new AbilityPickupEvent {
            Abilities = new[] {
                new VehicleAbilityConfig
                {
                    ability = type,
                    weighting = 100
                }
            }
        });
    }
    
    
}

/// <summary>
/// Keeps its children hidden until the TweakPanel or tp console command activates them.
/// </summary>
public class ConsoleOpenTweakPanel : MonoBehaviour {
    private Transform[] children;

    private void Awake() {
        // Registers this object's CommandHandler methods, which OnDestroy unregisters.
        CommandHandlers.RegisterCommandHandlers(this);

        // Children are captured once here, so ones added later are neither hidden nor shown by the
        // command.
        children = transform.GetChildren();
        for (int i = 0; i < children.Length; i++) {
            children[i].gameObject.SetActive(false);
        }
    }

    private void OnDestroy() {
        children = null;
        CommandHandlers.UnregisterCommandHandlers(this);
    }
    
    [CommandHandler(Name = "TweakPanel", Description = "Enable Tweak Panel")]
    private void EnableTweakPanel() {
        for (int i = 0; i < children.Length; i++) {
            children[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Short alias that does the same as TweakPanel.
    /// </summary>
    [CommandHandler(Name = "tp", Description = "Enable Tweak Panel")]
    private void EnableTweakPanelShortcut() {
        EnableTweakPanel();
    }
}
}
