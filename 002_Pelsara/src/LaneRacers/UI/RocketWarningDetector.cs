/*
 * Checks each RocketUpdateEvent as it arrives and reports to LaneWarningCover any rocket fired by
 * someone else that is more than a buffer distance behind the player.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Gameplay;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    [RequireComponent(typeof(LaneWarningCover))]
    public class RocketWarningDetector : MonoBehaviour
    {
        [Inject]
        private IEventTracker globalDispatcher;
        [Inject]
        private RaceController raceController;

        [SerializeField]
        private LaneWarningCover warningSystem;

        /// <summary>
        /// A rocket must be more than this far behind to count. With the player at 100 and a buffer
        /// of 1, a rocket at 98.5 is reported and one at 99.5 is not.
        /// </summary>
        [SerializeField]
        private float rocketToPlayerDetectionBuffer = 1f;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);

            if (this.warningSystem == null)
            {
                this.warningSystem = this.GetComponent<LaneWarningCover>();
            }

            globalDispatcher.Listen<RocketUpdateEvent>(OnRocketEvent);
        }

        private void OnDestroy()
        {
            // Releases the listener by owner, matching the Listen in Awake.
            globalDispatcher.Release<RocketUpdateEvent>(this);
        }

        private void OnRocketEvent(RocketUpdateEvent rocketEvent)
        {
            Vehicle player = raceController.PlayerVehicle;
            float myDistance = player.PositionController.RaceDistance;

            Rocket rocket = rocketEvent.Rocket;
            // Rockets fired by the player never trigger a warning.
            if (rocket.Owner == player) return;

            if (rocket.PositionController.RaceDistance < myDistance - this.rocketToPlayerDetectionBuffer)
            {
                warningSystem.ThreatDetected(rocket.PositionController.CurrentLane, rocket.HeightController.GroundHeight);
            }
        }
    }
}
