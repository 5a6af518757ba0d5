/*
 * Shows a set of GameObjects when a vehicle, by default only the player, enters this object's
 * track collider. The objects are hidden on Awake and hidden again whenever the component is
 * disabled, so each enabled period starts with them hidden.
 */
using Pelsara;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    [RequireComponent(typeof(VehicleTrackCollider))]
    public class ObjectTrackTrigger : MonoBehaviour
    {
        private VehicleTrackCollider trackCollider;

        [SerializeField]
        private GameObject[] objectsToToggle;

        [SerializeField]
        private bool onlyOnPlayer = true;

        private void Awake()
        {
            ToggleObjects(false);

            trackCollider = GetComponent<VehicleTrackCollider>();
            trackCollider.OnVehicleEnterCallback += OnVehicleTrigger;
        }

        private void OnDisable()
        {
            ToggleObjects(false);
        }

        private void ToggleObjects(bool toggle)
        {
            for (int i = 0; i < objectsToToggle.Length; i++)
            {
                objectsToToggle[i].SetActive(toggle);
            }
        }

        private void OnVehicleTrigger(Vehicle vehicle)
        {
            // Setting onlyOnPlayer to false lets any vehicle reveal the objects.
            if (vehicle.IsPlayer() || !onlyOnPlayer)
            {
                ToggleObjects(true);
            }
        }
    }
}
