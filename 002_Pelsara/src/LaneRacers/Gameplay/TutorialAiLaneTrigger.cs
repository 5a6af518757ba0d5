/*
 * Takes over lane choice for an AI vehicle that enters this object's track collider, steering it
 * toward the player's lane, or toward the lane of the most recently launched rocket once one has
 * been announced. Entry stores the vehicle, switches off its automatic lane changes and activates
 * the FixedUpdate loop, which then stays active for the rest of this object's life.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Events;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay {
    [RequireComponent(typeof(VehicleTrackCollider))]
    public class TutorialAiLaneTrigger : MonoBehaviour {
        [Inject]
        private EventTracking.IEventTracker globalDispatcher;

        [Inject]
        private RaceController raceController;

        private VehicleTrackCollider trackCollider;
        /// <summary>
        /// Set on AI entry and never cleared here; only the latest AI vehicle to enter is steered.
        /// </summary>
        private bool isActive;
        private Vehicle vehicle;
        private Rocket chasingRocket;

        private void Awake() {
            ServiceInjector.InjectInto(this);
            trackCollider = GetComponent<VehicleTrackCollider>();
            trackCollider.OnVehicleEnterCallback += OnVehicleTrigger;
            globalDispatcher.Listen<RocketLaunchedEvent>(this.OnRocketLaunch);
        }

        private void OnRocketLaunch(RocketLaunchedEvent obj)
        {
            this.chasingRocket = obj.Rocket;
        }

        private void OnVehicleTrigger(Vehicle vehicle) {
            if (vehicle.IsPlayer()) {
                return;
            }

            this.vehicle = vehicle;
            vehicle.AiAutoLaneChangeDisabled = true;
            isActive = true;
        }

        private void FixedUpdate() {
            if (isActive) {
                // Steering is decided only while TrackLanePosition has an integral value; any
                // fractional value returns early.
                bool oddIndex =
                    vehicle.PositionController.TrackLanePosition % 1f == 0f;
                if (!oddIndex) {
                    return;
                }

                TrackLane playerLane = raceController.PlayerVehicle.PositionController.CurrentLane;
                // A launched rocket replaces the player as the target for as long as the reference
                // is held.
                if (this.chasingRocket != null)
                {
                    playerLane = chasingRocket.PositionController.CurrentLane;
                }

                TrackLane aiLane = vehicle.PositionController.CurrentLane;

                if (playerLane == aiLane) {
                    return;
                }

                // A positive difference dispatches Right, a negative one Left; equal lanes
                // returned above. Example: target lane cast 2, AI lane cast 0 gives 2 and Right.
                // One input is sent per physics step until the lanes match.
                int laneDif = (int) playerLane - (int) aiLane;
                VehicleInputType input = laneDif >= 0 ? VehicleInputType.Right : VehicleInputType.Left;
                vehicle.Dispatcher.Dispatch(this, input);
            }
        }

        private void OnDestroy() {
            if (trackCollider != null) { trackCollider.OnVehicleEnterCallback -= OnVehicleTrigger;}
            globalDispatcher.ReleaseAll(this);
        }
    }
}
