/*
 * Turns Unity trigger messages into vehicle events. On enter, it finds the Vehicle on the
 * collider's attached rigidbody, searching children and then parents, records it for that
 * collider, and raises OnVehicleEnterCallback. Stay and exit are raised only for colliders
 * recorded on enter, and exit removes the record. A vehicle with several trigger colliders raises
 * enter once per collider.
 */
using Pelsara;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    public class VehicleTrackCollider : MonoBehaviour
    {
        public event Action<Vehicle> OnVehicleEnterCallback;
        public event Action<Vehicle> OnVehicleStayCallback;
        public event Action<Vehicle> OnVehicleExitCallback;

        /// <summary>
        /// Maps each entered collider to its vehicle, so stay and exit avoid repeating the
        /// component search.
        /// </summary>
        private Dictionary<Collider, Vehicle> collisions = new Dictionary<Collider, Vehicle>();

        private void OnTriggerEnter(Collider other)
        {
            Vehicle vehicle = FindVehicleComponent(other);

            if (vehicle != null)
            {
                // The indexer overwrites any existing entry, so a second enter from the same
                // collider does not throw.
                collisions[other] = vehicle;
                DispatchOnVehicleEnterEvent(vehicle);
            }
        }

        private void OnTriggerStay(Collider other)
        {
            // Returns early to skip the dictionary lookup when nothing is subscribed.
            if (OnVehicleStayCallback == null)
            {
                return;
            }

            Vehicle vehicle;
            if (collisions.TryGetValue(other, out vehicle))
            {
                OnVehicleStayCallback(vehicle);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            Vehicle vehicle;
            if (collisions.TryGetValue(other, out vehicle))
            {
                // Listeners run while the collider is still recorded, and the entry is removed
                // afterwards.
                DispatchOnVehicleExitEvent(vehicle);
                collisions.Remove(other);
            }
        }

        private Vehicle FindVehicleComponent(Collider collider)
        {
            // Colliders without an attached rigidbody are ignored, so they never raise any event.
            if (collider.attachedRigidbody == null)
            {
                return null;
            }

            Vehicle vehicle = collider.attachedRigidbody.GetComponentInChildren<Vehicle>();

            if (vehicle == null)
            {
                vehicle = collider.attachedRigidbody.GetComponentInParent<Vehicle>();
            }

            return vehicle;
        }

        private void DispatchOnVehicleEnterEvent(Vehicle vehicle)
        {
            if (OnVehicleEnterCallback != null)
            {
                OnVehicleEnterCallback(vehicle);
            }
        }

        private void DispatchOnVehicleExitEvent(Vehicle vehicle)
        {
            if (OnVehicleExitCallback != null)
            {
                OnVehicleExitCallback(vehicle);
            }
        }
    }
}
