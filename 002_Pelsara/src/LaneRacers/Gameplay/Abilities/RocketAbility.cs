/*
 * Fires rockets in a single call. Start spawns as many rockets as RocketSpawnCount gives, stepping
 * to the next lane after each one, then plays the deploy sound and stops at once. A player's
 * rockets always spawn at the vehicle. An AI vehicle that is within MinAIRocketDistance behind the
 * player starts its rocket further back along the track.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.Stats;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
    public class RocketAbility : VehicleAbility
    {
        private RocketAbilityConfig config;

        public RocketAbility(Vehicle vehicle, VehicleAbilityController controller, RocketAbilityConfig config) : base(vehicle, 0)
        {
            this.config = config;
        }

        public override void Start()
        {
            base.Start();

            var count = vehicle.StatsContainer[StatsType.RocketSpawnCount];
            var lane = vehicle.PositionController.CurrentLane;
            // The count is re-read on every pass through the loop.
            for (int i = 0; i < count.CurrentValue; ++i)
            {
                if (vehicle.IsPlayer())
                {
                    DefaultRocketSpawn(lane);
                }
                else
                {
                    AIRocketSpawn(lane);
                }

                // Move to next lane
                float laneValue = (float)lane + 1;
                // The lane steps by one and wraps from above 1 back to -1, so starting at lane 0
                // the rockets go to 0, 1, -1, 0.
                if (laneValue > 1)
                {
                    laneValue = -1;
                }

                lane = (TrackLane)(int)laneValue;
            }

            PlaySound(DeploySound, vehicle.AbilityAudioPlayer);
            Stop();
        }

        private void DefaultRocketSpawn(TrackLane lane)
        {
            vehicle.Dispatcher.Dispatch(this, new AbilityTriggerEvent(VehicleAbilityType.Rocket));

            var positionController = vehicle.PositionController;
            var rocket = Object.Instantiate(config.RocketPrefab);
            // The rocket takes the vehicle's track, distance, passed block distance and travel
            // direction, but uses the chosen lane.
            rocket.PositionController.Place(positionController.CurrentTrack,
                                           positionController.CurrentDistance,
                                           positionController.PassedBlockDistance,
                                           (float)lane,
                                           positionController.IsTravelingForward);
            rocket.Setup(vehicle, ImpactSound);
            rocket.JumpController.OnReset();
        }

        private void AIRocketSpawn(TrackLane lane)
        {
            // RaceController is fetched from the service locator on every AI spawn.
            var raceController = ServiceLocator.Instance.GetInstance<RaceController>();
            float playerDistance = raceController.PlayerVehicle.PositionController.RaceDistance;
            float aiDistance = vehicle.PositionController.RaceDistance;

            // If the player is at or behind the AI, or more than MinAIRocketDistance ahead, the
            // rocket spawns normally at the AI's own position.
            if (playerDistance <= aiDistance)
            {
                DefaultRocketSpawn(lane);
                return;
            }

            // Check if current bot is ahead of the player, if so check if in range
            float distanceBehind = playerDistance - aiDistance;
            if (distanceBehind > config.MinAIRocketDistance)
            {
                DefaultRocketSpawn(lane);
                return;
            }

            // Spawn rocket with custom distance
            var positionController = vehicle.PositionController;
            var rocket = Object.Instantiate(config.RocketPrefab);
            // The offset is distanceBehind minus MinAIRocketDistance and is never positive here:
            // with the player 30 ahead and a minimum of 50, the rocket starts at CurrentDistance -
            // 20.
            rocket.PositionController.Place(positionController.CurrentTrack,
                                           positionController.CurrentDistance + distanceBehind - config.MinAIRocketDistance,
                                           positionController.PassedBlockDistance,
                                           (float)lane,
                                           positionController.IsTravelingForward);
            rocket.Setup(vehicle, ImpactSound);
            rocket.JumpController.OnReset();
        }
    }
}
