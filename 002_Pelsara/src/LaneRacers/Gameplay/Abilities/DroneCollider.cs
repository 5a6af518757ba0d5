/*
 * Passes each Unity trigger entry to any subscribed handler, along with this component and the
 * entering collider.
 */
using System;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
    public class DroneCollider : MonoBehaviour
    {
        public Action<DroneCollider, Collider> OnTriggerEnterEvent;

        private void OnTriggerEnter(Collider collider)
        {
            OnTriggerEnterEvent?.Invoke(this, collider);
        }
    }
}
