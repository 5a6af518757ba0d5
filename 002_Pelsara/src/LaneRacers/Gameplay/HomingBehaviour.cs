/*
 * Steers a track follower toward other vehicles. On a fixed time interval it casts along a
 * neighbouring lane for vehicle-layer hits within homingDistance and fires a move transition
 * toward the first lane that has one. Initialize must run before OnFixedUpdate, because it
 * supplies the state machine and follow controller.
 */
using System.Collections.Generic;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.TrackFollowerStates;

namespace Pelsara.LaneRacers.Gameplay
{
    public class HomingBehaviour : UnityEngine.MonoBehaviour, IRaceBehaviour
    {
        /// <summary>
        /// One static caster is shared by every instance. It casts from 0.2 units above the track
        /// against the vehicle layer.
        /// </summary>
        private static readonly BlockTrackCaster RAYCASTER = new BlockTrackCaster(10, new UnityEngine.Vector3(0, 0.2f, 0), Layers.VEHICLE_MASK);
        
        private TrackFollowerStateMachine stateMachine;
        public TrackFollowController followController;
        public float homingDistance;
        public float laneSwitchFrequency;
        private float lastSwitchTime;
        public void Initialize(TrackFollowerStateMachine stateMachine, float laneSwitchFrequency, float homingDistance)
        {
            this.stateMachine = stateMachine;
            this.followController = stateMachine.FollowController;
            this.laneSwitchFrequency = laneSwitchFrequency;
            this.homingDistance = homingDistance;
            // Starting the timer here means the first check waits a full interval after
            // initialization.
            lastSwitchTime = UnityEngine.Time.time;
        }

        public void OnFixedUpdate()
        {
            // Throttles the check. For example, with a frequency of 2 and the last check at 10, a
            // call at time 11 returns early.
            if(UnityEngine.Time.time - lastSwitchTime < laneSwitchFrequency)
            {
                return;
            }

            // The timer resets even when no switch happens, so an empty check still uses up the
            // interval.
            lastSwitchTime = UnityEngine.Time.time;

            TrackLane currentLane = followController.PositionController.CurrentLane;
            float lanePosition = followController.PositionController.TrackLanePosition;
            BlockTrack currentTrack = followController.PositionController.CurrentTrack;
            float currentDistance = followController.PositionController.CurrentDistance;

            bool isTravelingForward = followController.PositionController.IsTravelingForward;

            TrackLane destinationLane;
            // The right-hand lane is tried only when lanePosition is at most 0, and the left only
            // when it is at least 0. At 0 both are tried, with the right checked first.
            if (lanePosition + 1 <= 1)
            {
                destinationLane = currentLane + 1;
                List<UnityEngine.RaycastHit> hits = RAYCASTER.LineCast(currentTrack, destinationLane, isTravelingForward, currentDistance, homingDistance);
                if (hits.Count > 0)
                {
                    stateMachine.DoTransition<MoveRightTransition>();
                    return;
                }
            }

            if (lanePosition - 1 >= -1)
            {
                destinationLane = currentLane - 1;
                List<UnityEngine.RaycastHit> hits = RAYCASTER.LineCast(currentTrack, destinationLane, isTravelingForward, currentDistance, homingDistance);
                if (hits.Count > 0)
                {
                    stateMachine.DoTransition<MoveLeftTransition>();
                    return;
                }
            }
        }

        public void OnRaceStart()
        {
        }

        public void OnRaceFinished()
        {
        }

        public void OnRaceQuit()
        {
        }

        public void OnReset()
        {
        }

        public void OnUpdate()
        {
        }
    }
}
