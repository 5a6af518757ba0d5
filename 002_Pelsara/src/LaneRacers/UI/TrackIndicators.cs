/*
 * Warns the player of rockets coming from behind during a race. Race start finds the player
 * vehicle and enables the logic, and reset disables it. Rocket update events raise a per-lane flag
 * for each rocket trailing the player, and LateUpdate turns those flags into a flickering driver
 * warning plus a marker in each flagged lane, then clears them. The flags therefore describe only
 * the rocket events since the previous LateUpdate.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.StateMachine.Game;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class TrackIndicators : MonoBehaviour
    {
        [Inject]
        private IWindowService windowService;

        [Inject]
        private IEventTracker globalDispatcher;

        [Inject]
        private GameStateMachine gameStateMachine;

        [Inject]
        private RaceController raceController;

        [SerializeField] private DriverHazardWarning driverHazardWarningPrefab;
        [SerializeField] private LaneHazardWarning floatingWarningPrefab;
        [SerializeField] private float distanceBehindBack = 2f;
        /// <summary>
        /// How far a rocket must trail the player's race distance before it counts as a threat.
        /// </summary>
        [SerializeField] private float rocketToPlayerDetectionBuffer = 1f;

        private Vehicle playerVehicle;
        private DriverHazardWarning driverHazardWarning;
        private LaneHazardWarning floatingWarningLeft;
        private LaneHazardWarning floatingWarningCenter;
        private LaneHazardWarning floatingWarningRight;
        private bool backLeftThreatDetected;
        private bool backCenterThreatDetected;
        private bool backRightThreatDetected;
        /// <summary>
        /// True between race start and reset; rocket events and indicator updates are ignored while
        /// it is false.
        /// </summary>
        private bool initialized;

        void Awake()
        {
            ServiceInjector.InjectInto(this);
            gameStateMachine.GetTransition<StartRaceTransition>().OnStartTransitionEvent += OnStartGameEvent;
            gameStateMachine.GetTransition<ResetTransition>().OnStartTransitionEvent += OnResetGameEvent;
            globalDispatcher.Listen<RocketUpdateEvent>(OnRocketEvent);

            // One driver warning and one marker per lane are created once and reused every frame.
            driverHazardWarning = Instantiate(driverHazardWarningPrefab, transform);
            floatingWarningLeft = Instantiate(floatingWarningPrefab, transform);
            floatingWarningCenter = Instantiate(floatingWarningPrefab, transform);
            floatingWarningRight = Instantiate(floatingWarningPrefab, transform);
        }

        void OnDestroy()
        {
            gameStateMachine.GetTransition<StartRaceTransition>().OnStartTransitionEvent -= OnStartGameEvent;
            gameStateMachine.GetTransition<ResetTransition>().OnStartTransitionEvent -= OnResetGameEvent;
            globalDispatcher.Release<RocketUpdateEvent>(this);
        }

        private void OnStartGameEvent()
        {
            var vehicles = raceController.Vehicles;
            // If several vehicles report as player, the last one in the list is kept.
            for (var i = 0; i < vehicles.Count; i++)
            {
                var vehicle = vehicles[i];
                if (vehicle.IsPlayer())
                {
                    playerVehicle = vehicle;
                    driverHazardWarning.SetVehicle(vehicle);
                }
            }

            initialized = true;
        }

        private void OnResetGameEvent()
        {
            initialized = false;
            playerVehicle = null;
        }

        private void OnRocketEvent(RocketUpdateEvent rocketUpdateEvent)
        {
            if (!initialized)
            {
                return;
            }

            // Rockets fired by the player, and those not far enough behind, raise no flag.
            // Example: a player at 100 with buffer 1 flags a rocket at 98.5 but not one at 99.5 or
            // ahead.
            var playerPosition = playerVehicle.PositionController.RaceDistance;
            var rocket = rocketUpdateEvent.Rocket;
            if (rocket.Owner == playerVehicle)
            {
                return;
            }

            var rocketPosition = rocket.PositionController.RaceDistance;
            var lane = rocket.PositionController.CurrentLane;
            if (rocketPosition < (playerPosition - rocketToPlayerDetectionBuffer))
            {
                switch (lane)
                {
                    case TrackLane.Left:
                        backLeftThreatDetected = true;
                        break;
                    case TrackLane.Center:
                        backCenterThreatDetected = true;
                        break;
                    case TrackLane.Right:
                        backRightThreatDetected = true;
                        break;
                }
            }
        }

        void LateUpdate()
        {
            // Everything is hidden first, so an indicator stays visible only in frames where its
            // lane was flagged, and all stay hidden outside a race.
            HideIndicators();
            if (!initialized)
            {
                return;
            }

            // Flicker: 0.9 plus a fast sine, clamped to 0..1, so the warning is fully opaque while
            // the sine is at least 0.1 and fades toward zero near its trough; a sine of -0.5 gives
            // 0.4.
            var alpha = Mathf.Clamp01(.9f + Mathf.Sin(Time.time * 33));
            if ((backCenterThreatDetected || backLeftThreatDetected || backRightThreatDetected))
            {
                driverHazardWarning.SetAlpha(alpha);
            }

            var currentTrack = playerVehicle.PositionController.CurrentTrack;
            var isGoingForward = playerVehicle.PositionController.IsTravelingForward;
            // Markers are placed distanceBehindBack behind the player on the current track, using
            // CurrentDistance rather than the race distance used for detection.
            var behindPlayerPos = playerVehicle.PositionController.CurrentDistance - distanceBehindBack;
            if (backCenterThreatDetected)
            {
                var behindPlayerPosition = currentTrack.GetLanePosition(behindPlayerPos, isGoingForward, TrackLane.Center);
                floatingWarningCenter.Set(behindPlayerPosition.Position, alpha);
            }

            if (backLeftThreatDetected)
            {
                // The behind-player distance is measured on the center lane, so it is converted to
                // the side lane before that lane's position is sampled.
                var behindPlayerLeftPos = currentTrack.GetProjectedDistance(behindPlayerPos, isGoingForward, TrackLane.Center, TrackLane.Left);
                var leftPosition = currentTrack.GetLanePosition(behindPlayerLeftPos, isGoingForward, TrackLane.Left);
                floatingWarningLeft.Set(leftPosition.Position, alpha);
            }

            if (backRightThreatDetected)
            {
                var behindPlayerRightPos = currentTrack.GetProjectedDistance(behindPlayerPos, isGoingForward, TrackLane.Center, TrackLane.Right);
                var rightPosition = currentTrack.GetLanePosition(behindPlayerRightPos, isGoingForward, TrackLane.Right);
                floatingWarningRight.Set(rightPosition.Position, alpha);
            }

            // Flags are consumed each frame; new rocket events must raise them again.
            backLeftThreatDetected = false;
            backCenterThreatDetected = false;
            backRightThreatDetected = false;
        }

        private void HideIndicators()
        {
            driverHazardWarning.SetAlpha(0);
            floatingWarningLeft.Set(Vector3.zero, 0f);
            floatingWarningCenter.Set(Vector3.zero, 0f);
            floatingWarningRight.Set(Vector3.zero, 0f);
        }
    }
}
