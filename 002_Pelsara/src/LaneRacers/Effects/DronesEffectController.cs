/*
 * Turns a serialized drone collider on and off. Activating shows the drone and routes its
 * trigger-enter callback to the caller. Disabling hides it and clears the callback, and does
 * nothing when the drone is already inactive or disabled.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Abilities;
using System;
using UnityEngine;

namespace Pelsara.LaneRacers.Effects
{
    public class DronesEffectController : EffectController
    {
        [SerializeField]
        private DroneCollider drone;

        public void ActivateDrones(Action<DroneCollider, Collider> onTriggerCallback)
        {
            drone.gameObject.SetActive(true);
            drone.OnTriggerEnterEvent = onTriggerCallback;
        }

        public void DisableDrone()
        {
            if (!drone.isActiveAndEnabled)
            {
                return;
            }

            drone.gameObject.SetActive(false);
            drone.OnTriggerEnterEvent = null;
        }

    }
}
