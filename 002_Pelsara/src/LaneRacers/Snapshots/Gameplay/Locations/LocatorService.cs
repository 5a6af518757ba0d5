/*
 * A scene-wide map from LocationID to the Component reporting it, with per-ID lists of callbacks
 * waiting for that ID. Registering an ID stores it, then runs and clears its waiting callbacks; a
 * wait on an ID already present runs at once. Each ID holds one component: a second registration
 * is refused with an error, and only the registering component can remove the entry. Lookups tell
 * a never-registered ID from one whose component was destroyed, and log each case unless silent.
 */
using System;
using System.Collections.Generic;
using Pelsara.LaneRacers.Snapshots.General;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Gameplay.Locations {

  public class LocatorService : AutoRegisterService<LocatorService> {

    /// <summary>
    /// An entry can keep a destroyed Component, which compares equal to null; the check in
    /// GetComponentLocation relies on this.
    /// </summary>
    private readonly Dictionary<LocationID, Component> registry = new Dictionary<LocationID, Component>();

    private readonly Dictionary<LocationID, List<Action>> locationToListeners = new Dictionary<LocationID, List<Action>>();

    public void RegisterLocation(LocationID locationID, Component component) {
      if (locationID == null) {
        Debug.LogError("LocationID is null", component);

        return;
      }

      // The first registration wins, and later duplicates are logged and ignored.
      if (registry.ContainsKey(locationID)) {
        Debug.LogErrorFormat(component, "Location '{0}' is already registered", locationID.FullName);

        return;
      }

      registry.Add(locationID, component);

      if (locationToListeners.TryGetValue(locationID, out List<Action> listeners)) {
        for (int i = 0; i < listeners.Count; i++) {
          listeners[i]();
        }

        // The emptied list stays in the dictionary and is reused by later waits.
        listeners.Clear();
      }
    }

    public void DeregisterLocation(LocationID locationID, Component component) {
      if (locationID == null) {
        Debug.LogError("LocationID is null", component);

        return;
      }

      if (!registry.ContainsKey(locationID)) {
        Debug.LogErrorFormat(component, "Location '{0}' is not yet registered", locationID.FullName);

        return;
      }

      // The comparison is by reference, so one reporter cannot remove an entry made by another.
      if (registry[locationID] == component) {
        registry.Remove(locationID);
      }
      else {
        Debug.LogErrorFormat(component, "Location '{0}' is was registered by a different component already", locationID.FullName);
      }
    }

    public Component GetComponentLocation(LocationID locationID, bool silent = false) {
      // A null locationID throws from ContainsKey here instead of being logged.
      if (!registry.ContainsKey(locationID)) {
        if (!silent) {
          Debug.LogErrorFormat(locationID, "'{0} is not registered'", locationID.FullName);
        }

        return null;
      }

      Component location = registry[locationID];
      if (location != null) {
        return location;
      }

      if (!silent) {
        Debug.LogErrorFormat(locationID, "'{0} is not available anymore'", locationID.FullName);
      }

      return null;
    }

    public Transform GetLocation(LocationID locationID) {
      return GetLocation<Transform>(locationID);
    }

    public T GetLocation<T>(LocationID locationID) where T : Component {
      Component component = GetComponentLocation(locationID);

      // The cast throws if the registered component is not a T; a null result passes through
      // unchanged.
      return (T)component;
    }

    public void WaitForLocation(LocationID locationID, Action callback) {
      // TryGetValue also succeeds for an entry whose component was destroyed, so the callback then
      // runs at once.
      if (registry.TryGetValue(locationID, out Component component)) {
        callback();

        return;
      }

      if (!locationToListeners.TryGetValue(locationID, out List<Action> listeners)) {
        listeners = new List<Action>();

        locationToListeners[locationID] = listeners;
      }

      listeners.Add(callback);
    }
  }
}
