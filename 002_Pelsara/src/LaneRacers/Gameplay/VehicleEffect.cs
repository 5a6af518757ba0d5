/*
 * Base class for vehicle effect components. Setup stores the vehicle, and Deactivate does nothing
 * unless a subclass overrides it. Destroying the component calls Deactivate(true), so subclasses
 * shut down without transition visuals.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    public abstract class VehicleEffect : MonoBehaviour
    {
        public Vehicle Vehicle { get; private set; }

        public virtual void Setup(Vehicle vehicle)
        {
            Vehicle = vehicle;
        }

        public virtual void Deactivate(bool instant = false)
        {
        }

        protected virtual void OnDestroy()
        {
            Deactivate(true);
        }
    }
}
