/*
 * MonoBehaviours that publish one of their GameObject's components to LocatorService under a
 * LocationID. The generic base registers in Awake, or later through WaitForInstance if the service
 * is not ready. It deregisters in OnDestroy only when the service is ready. Subclasses supply the
 * ID and the component; a null component falls back to the transform. LocationReporter is the
 * plain variant, configured in the inspector.
 */
using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Gameplay.Locations {

  public abstract class LocationReporterBase : MonoBehaviour {

    public abstract LocationID LocationID {
      get;
    }
    public abstract Component GetComponent();

    protected static ServiceReference<LocatorService> locatorService = new ServiceReference<LocatorService>();
  }

  public abstract class LocationReporter<ComponentType> : LocationReporterBase
    where ComponentType : Component {
    protected abstract ComponentType Component {
      get;
    }

    protected virtual void Awake() {
      if (locatorService.IsReady) {
        Register(locatorService.Reference);
      }
      else {
        locatorService.WaitForInstance(Register);
      }
    }

    /// <summary>
    /// If the service is not ready at destruction, no deregistration happens.
    /// </summary>
    private void OnDestroy() {
      if (locatorService.IsReady) {
        Deregister(locatorService.Reference);
      }
    }

    private void Deregister(LocatorService instance) {
      // A missing ID returns quietly here, while Register logs a warning for the same case.
      if (LocationID == null) {
        return;
      }

      // The ?? operator tests only real null, so a destroyed component is passed through rather
      // than replaced by the transform.
      Component component = (Component)Component ?? transform;

      instance.DeregisterLocation(LocationID, component);
    }

    private void Register(LocatorService instance) {
      if (LocationID == null) {
        Debug.LogWarning("LocationID is null", gameObject);

        return;
      }

      Component component = (Component)Component ?? transform;

      instance.RegisterLocation(LocationID, component);
    }

    public override Component GetComponent() {
      return Component;
    }
  }

  public class LocationReporter : LocationReporter<Component> {

    [Tooltip("If none selected reports transform")]
    [SerializeField]
    private Component component;

    [SerializeField]
    private LocationID locationID;

    protected override Component Component {
      get {
        // Unity's null check also catches an unassigned or destroyed field, so the transform is
        // reported instead.
        if (component == null) {
          return transform;
        }

        return component;
      }
    }

    public override LocationID LocationID {
      get {
        return locationID;
      }
    }
  }
}
