/*
 * Base for perk behaviours on a vehicle. Initialize stores the perk and vehicle for subclasses,
 * and OnDestroy asks the vehicle's dispatcher to release what is registered under this component.
 */
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Gameplay;
using UnityEngine;

namespace Pelsara.LaneRacers.Perks
{
  public class PerkAbility : MonoBehaviour
  {
    protected Vehicle Vehicle { get; private set; }
    protected Perk Perk { get; private set; }

    public virtual void Initialize(Perk perk, Vehicle vehicle)
    {
      Vehicle = vehicle;
      Perk = perk;
    }

    protected virtual void OnDestroy()
    {
      if (Vehicle != null)
      {
        Vehicle.Dispatcher.ReleaseAll(this);
      }
    }

    /// <summary>
    /// By default no tooltip values are supplied; subclasses return their own strings.
    /// </summary>
    public virtual string[] TooltipParameters(Perk perk)
    {
      return null;
    }
  }
}
