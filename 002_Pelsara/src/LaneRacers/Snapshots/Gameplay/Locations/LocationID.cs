/*
 * An EnumItem that resolves itself to the scene Component registered for it in LocatorService,
 * through one static service reference shared by all items. In play mode the component is cached;
 * outside play mode it is looked up again on every access. Callers can ask whether the location is
 * available or wait for it. Waiting works through a callback, or through a coroutine that yields
 * each frame until first the service and then the location exist.
 */
using System;
using System.Collections;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Gameplay.Locations {

  public class LocationID : EnumItem {

    public LocationID() {
    }

    /// <summary>
    /// NonSerialized keeps the scene reference out of the serialized item.
    /// </summary>
    [NonSerialized]
    private Component cachedComponent;

    protected Component Component {
      get {
        // Outside play mode this always queries again, and a missing location logs an error
        // because the lookup is not silent.
        if (cachedComponent == null || !Application.isPlaying) {
          CacheComponent();
        }

        return this.cachedComponent;
      }
    }

    private void CacheComponent() {
      this.cachedComponent = locatorService.Reference.GetComponentLocation(this);
    }

    public T Get<T>() where T : Component {
      // This is a direct cast, so a registered component of another type throws, while a missing
      // location yields null.
      return (T)Component;
    }

    public GameObject GameObject {
      get {
        // With no location registered, Component is null and this access throws.
        return Component.gameObject;
      }
    }

    public Transform Transform {
      get {
        return (Transform)Component;
      }
    }

    public void WaitForAvailable(Action action) {
      // If the service does not exist yet, the location wait is queued only once the service
      // arrives.
      if (locatorService.IsReady) {
        locatorService.Reference.WaitForLocation(this, action);
      }
      else {
        locatorService.WaitForInstance(instance => {
          locatorService.Reference.WaitForLocation(this, action);
        });
      }
    }

    public IEnumerator WaitForAvailable() {
      while (!locatorService.IsReady) {
        yield return null;
      }

      while (locatorService.Reference.GetComponentLocation(this) == null) {
        yield return null;
      }
      CacheComponent();
    }

    public bool IsLocationAvailable {
      get {
        if (!Application.isPlaying) {
          return Component != null;
        }

        // The lookup is silent, so polling an absent location logs nothing, and a null result is
        // not cached.
        if (cachedComponent == null) {
          cachedComponent = locatorService.Reference.GetComponentLocation(this, true);
        }

        return cachedComponent != null;
      }
    }

    private static ServiceReference<LocatorService> locatorService = new ServiceReference<LocatorService>();
  }
}
