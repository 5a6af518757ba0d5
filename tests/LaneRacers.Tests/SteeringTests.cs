using System;
using System.Collections.Generic;
using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Abilities;
using Pelsara.LaneRacers.Gameplay.Stats;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.StateMachine.Vehicle;
using Start;
using UnityEngine;
using Xunit;
using Vehicle = Pelsara.LaneRacers.Gameplay.Vehicle;

namespace LaneRacers.Tests
{
    /// <summary>
    /// Steering in a race of a later run: swipes and taps on the HUD, the opponents' moves and the race
    /// positions.
    /// </summary>
    public class SteeringTests
    {
        private static readonly Vector2 Left = new Vector2(-200f, 0f);
        private static readonly Vector2 Right = new Vector2(200f, 0f);
        private static readonly Vector2 Up = new Vector2(0f, 200f);

        public SteeringTests()
        {
            Engine.Reset();
            ServiceLocator.Instance.RemoveAll();
        }

        [Fact]
        public void ASwipeLeftChangesLaneSwipeUpFiresNitroATapUsesTheHeldPickupAndPositionsFollowDistance()
        {
            using (DataFolder.Game())
            {
                RaceController race = StartRace(0.02f);
                Vehicle player = race.PlayerVehicle;

                Assert.True(Runner.Swipe(null, Left));
                Session.Until(() => player.StateMachine.CurrentState is MoveForwardState, 1);
                Assert.Equal(TrackLane.Left, player.PositionController.CurrentLane);
                Assert.True(Runner.Swipe(null, Up));
                Assert.True(player.AbilityController.IsAbilityActive(VehicleAbilityType.NitroBoost));

                // The tweak panel's pickup action, as a pickup on the track hands one over.
                Pickup("PickupHover");
                Assert.True(player.AbilityController.IsAbilityReady(VehicleAbilityType.Hover));
                Assert.True(Runner.Tap("UIInput"));
                Assert.True(player.AbilityController.IsAbilityActive(VehicleAbilityType.Hover));
                Assert.Equal(race.Vehicles.OrderByDescending(vehicle => vehicle.PositionController.RaceDistance),
                    race.Vehicles.OrderBy(vehicle => vehicle.RaceController.RacePosition));

                // The hover lifts the car for three seconds, then ends.
                Runner.Wait(3.1f);
                Assert.False(player.AbilityController.IsAbilityActive(VehicleAbilityType.Hover));
            }
        }

        /// <summary>
        /// The player's switch jumps 30% of the way at once, then eases on fixed steps into the lane in 0.12 s; a swipe
        /// past an edge lane only bumps.
        /// </summary>
        [Fact]
        public void ALaneChangeIsTweenedIntoTheNextLaneAndStopsAtTheEdgeLanes()
        {
            using (DataFolder.Game())
            {
                Vehicle player = StartRace(0.02f).PlayerVehicle;
                LaneProbe probe = new GameObject("LaneProbe").AddComponent<LaneProbe>();
                probe.vehicle = player;

                Runner.Swipe(null, Left);
                Session.Until(() => player.StateMachine.CurrentState is MoveForwardState, 0.2f);
                List<float> switching = probe.lanes.SkipWhile(lane => lane == 0f).ToList();
                Assert.InRange(switching[0], -0.6f, -0.45f);
                Assert.InRange(switching.IndexOf(-1f) + 1, 5, 7);
                Assert.Equal(switching.OrderByDescending(lane => lane), switching);

                Runner.Swipe(null, Left);
                Assert.IsType<MoveForwardState>(player.StateMachine.CurrentState);
                Assert.Equal(-1f, player.PositionController.TrackLanePosition);

                Runner.Swipe(null, Right);
                Runner.Swipe(null, Right);
                Session.Until(() => player.StateMachine.CurrentState is MoveForwardState, 0.3f);
                Assert.Equal(1f, player.PositionController.TrackLanePosition);
                Runner.Swipe(null, Right);
                Runner.Step(10);
                Assert.Equal(TrackLane.Right, player.PositionController.CurrentLane);
                Assert.Equal(1f, player.PositionController.TrackLanePosition);
            }
        }

        /// <summary>
        /// Records the vehicle's lane position on every fixed step.
        /// </summary>
        private class LaneProbe : MonoBehaviour
        {
            public Vehicle vehicle;
            public readonly List<float> lanes = new List<float>();

            private void FixedUpdate()
            {
                lanes.Add(vehicle.PositionController.TrackLanePosition);
            }
        }

        /// <summary>
        /// The opponents start on nitro and pass the player; the player rams into the lane of the one just ahead, whose
        /// car, touched by the player's, explodes.
        /// </summary>
        [Fact]
        public void APlayersRamReachesTheCarAheadWhichExplodes()
        {
            using (DataFolder.Game())
            {
                RaceController race = StartRace(0.02f);
                Vehicle player = race.PlayerVehicle;
                Session.Until(() => player.RaceController.RacePosition > 1, 3);
                Vehicle ahead = race.Vehicles.First(vehicle => vehicle.RaceController.RacePosition == player.RaceController.RacePosition - 1);

                Pickup("PickupDrones");
                Assert.True(Runner.Tap("UIInput"));
                Assert.True(player.AbilityController.IsAbilityActive(VehicleAbilityType.Ram));
                int lanes = ahead.PositionController.CurrentLane - player.PositionController.CurrentLane;
                for (int i = 0; i < Math.Abs(lanes); i++)
                {
                    Runner.Swipe(null, lanes < 0 ? Left : Right);
                }

                Session.Until(() => ahead.StateMachine.CurrentState is ExplodeState, 1);
            }
        }

        /// <summary>
        /// Every opponent starts with its nitro; the nearest one behind, finding the player ahead in its lane, moves
        /// to another lane. Past the tutorial races, on the hard row: a reaction every 0.25 s, 40 m look-ahead.
        /// </summary>
        [Fact]
        public void OpponentsStartOnNitroAndOneWithTheCarAheadInItsLaneMovesAside()
        {
            using (DataFolder.Game())
            {
                RaceController race = StartRace(0.02f, data =>
                {
                    data.CompletedRaces = 2;
                    data.Difficulty = 2;
                });
                Assert.All(race.AiVehicles, ai => Assert.True(ai.AbilityController.IsAbilityActive(VehicleAbilityType.NitroBoost)));

                Vehicle follower = race.AiVehicles.OrderByDescending(ai => ai.PositionController.RaceDistance).First();
                TrackLane lane = follower.PositionController.CurrentLane;
                if (lane != TrackLane.Center)
                {
                    Runner.Swipe(null, lane == TrackLane.Left ? Left : Right);
                }

                Session.Until(() => follower.PositionController.CurrentLane != lane, 2);
            }
        }

        [Fact]
        public void RacePositionsFollowTheDistanceRaceOrderFrameByFrameAsCarsOvertake()
        {
            using (DataFolder.Game())
            {
                RaceController race = StartRace(0.05f);
                HashSet<int> playerPositions = new HashSet<int>();
                while (ServiceLocator.Instance.GetInstance<GameStateMachine>().CurrentState is PlayState)
                {
                    Assert.Equal(race.Vehicles.OrderByDescending(vehicle => vehicle.PositionController.RaceDistance).Select(vehicle => vehicle.name),
                        race.Vehicles.OrderBy(vehicle => vehicle.RaceController.RacePosition).Select(vehicle => vehicle.name));
                    Assert.Equal(Enumerable.Range(1, race.Vehicles.Count), race.Vehicles.Select(vehicle => vehicle.RaceController.RacePosition).OrderBy(position => position));
                    playerPositions.Add(race.PlayerVehicle.RaceController.RacePosition);
                    Runner.Step();
                }

                Assert.True(playerPositions.Count > 1, "the player was overtaken or overtook");
            }
        }

        /// <summary>
        /// A rocket that meets two cars side by side in one physics step hits one of them only.
        /// </summary>
        [Fact]
        public void ARocketMeetingTwoCarsInOneStepHitsOnce()
        {
            using (DataFolder.Game())
            {
                RaceController race = StartRace(0.02f);
                Vehicle player = race.PlayerVehicle;
                TrackPositionController position = player.PositionController;
                foreach (Vehicle ai in race.AiVehicles.Take(2))
                {
                    ai.PositionController.Place(position.CurrentTrack, position.CurrentDistance + 12, position.TrackLanePosition, position.IsTravelingForward);
                }
                int hits = 0;
                player.Dispatcher.Listen<AbilityHitEvent>(hit => hits++);

                Pickup("PickupRocket");
                Assert.True(Runner.Tap("UIInput"));
                Session.Until(() => hits > 0, 2);
                Runner.Step();
                Assert.Equal(1, hits);
            }
        }

        /// <summary>
        /// A running ability that is disabled, as the tutorial stops the opponents' copied nitro, is not started again by a
        /// trigger: the car's speed keeps its modifiers.
        /// </summary>
        [Fact]
        public void ATriggeredNitroOrStunThatIsDisabledAddsNoSpeedModifier()
        {
            using (DataFolder.Game())
            {
                RaceController race = StartRace(0.02f);
                race.PlayerVehicle.Dispatcher.Dispatch(this, new AbilityTriggerEvent(VehicleAbilityType.Stunned));

                foreach (var (vehicle, type) in new[] { (race.AiVehicles[0], VehicleAbilityType.NitroBoost), (race.PlayerVehicle, VehicleAbilityType.Stunned) })
                {
                    Assert.True(vehicle.AbilityController.IsAbilityActive(type));
                    vehicle.AbilityController.GetAbility<VehicleAbility>(type).Disable();
                    Assert.True(vehicle.AbilityController.IsAbilityReady(type));
                    int modifiers = vehicle.StatsContainer[StatsType.MovementSpeed].Modifiers.Count;
                    vehicle.Dispatcher.Dispatch(this, new AbilityTriggerEvent(type));
                    Assert.Equal(modifiers, vehicle.StatsContainer[StatsType.MovementSpeed].Modifiers.Count);
                }
            }
        }

        /// <summary>
        /// Hands the player a pickup with the tweak panel's developer action (typed "tp", then its buttons).
        /// </summary>
        private static void Pickup(string action)
        {
            new InputLoop().Execute("tp");
            Runner.ClickGUI("General");
            Runner.ClickGUI(action);
        }

        /// <summary>
        /// A later run's race from the menu tap to the first frame of play, at that frame length.
        /// </summary>
        private static RaceController StartRace(float frame, Action<PlayerData> change = null)
        {
            GameScene scene = Session.LoadLaterRun(change);
            Runner.Step();
            Runner.FrameDeltaTime = frame;
            Runner.Tap("UIInput");
            Session.Until(() => scene.StateMachine.CurrentState is PlayState, 3);
            return scene.RaceController;
        }
    }
}
