/*
 * MonoBehaviour base for vehicle components. It provides empty virtual race and update hooks for
 * subclasses to override and stores the vehicle passed to Setup.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    public class BaseVehicleController : MonoBehaviour, IVehicleBehaviour, IRaceBehaviour
    {
        public Vehicle Vehicle { get; private set; }

        #region IRaceBehaviour

        public virtual void OnRaceStart()
        {
            
        }

        public virtual void OnRaceFinished()
        {
            
        }

        public virtual void OnRaceQuit()
        {
            
        }

        public virtual void OnReset()
        {
            
        }

        #endregion
        
        #region IVehicleBehaviour

        public virtual void OnFixedUpdate() { }

        public virtual void OnUpdate() { }

        public virtual void Setup(Vehicle vehicle)
        {
            Vehicle = vehicle;
        }

        protected virtual void OnDestroy()
        {
            // Vehicle is null when Setup never ran; otherwise everything registered on the
            // vehicle's dispatcher under this component is released.
            if (Vehicle != null)
            {
                Vehicle.Dispatcher.ReleaseAll(this);
            }
        }

        #endregion
    }
}
