/*
 * Snapshot of the three lanes around an AI vehicle, taken when the context is built. EvaluateLane
 * projects the vehicle's distance into each lane and checks for anything right beside it. It then
 * casts ahead and folds the hits into a TrackLaneState holding a layer bit mask and the nearest
 * hit as a fraction of the look-ahead distance. The indexer returns these states by lane.
 */
using System.Collections.Generic;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Gameplay.Stats;
using Pelsara.LaneRacers.StateMachine.Vehicle;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.AI
{
	public class WorldContext
	{
		const float OVERLAP_SPHERE_RADIUS = 0.5f;
		/// <summary>
		/// Shared by every instance; EvaluateLane resets its RayOffset before each use.
		/// </summary>
		static readonly BlockTrackCaster RAYCASTER = new BlockTrackCaster(10, new Vector3(0, 0.2f, 0), Layers.OBSTACLE_MASK | Layers.TRACK_BONUS_MASK | Layers.VEHICLE_MASK);
		


		public VehicleAiInputController Controller { get; private set; }
		public Vehicle Vehicle { get; private set; }


		TrackLaneState[] lanes;
		public readonly Vehicle PlayerVehicle;

		public WorldContext(VehicleAiInputController controller, Vehicle playerVehicle, float lookAheadDistance)
		{
			Controller = controller;
			Vehicle = controller.Vehicle;
			PlayerVehicle = playerVehicle;
			// Stored in Left, Center, Right order to match the indexer.
			lanes = new TrackLaneState[3];
			lanes[0] = EvaluateLane(Vehicle, TrackLane.Left, lookAheadDistance);
			lanes[1] = EvaluateLane(Vehicle, TrackLane.Center, lookAheadDistance);
			lanes[2] = EvaluateLane(Vehicle, TrackLane.Right, lookAheadDistance);
		}

		public TrackLaneState this[TrackLane lane]
		{
			get
			{
				switch(lane)
				{
					case TrackLane.Left: return lanes[0];
					case TrackLane.Center: return lanes[1];
					case TrackLane.Right: return lanes[2];
					default:
						throw new System.IndexOutOfRangeException("Invalid Zone enum!");
				}
			}
		}

		public float RaceDistanceRelativeToPlayer()
		{
			// Positive when the AI vehicle is ahead of the player.
			return Vehicle.PositionController.RaceDistance - PlayerVehicle.PositionController.RaceDistance;
		}

		public TrackLaneState EvaluateLane(Vehicle vehicle, TrackLane lane, float lookAheadDistance)
		{
			BlockTrack targetTrack = vehicle.PositionController.CurrentTrack;
			float targetDistance = vehicle.PositionController.CurrentDistance;
			bool lookForward = vehicle.PositionController.IsTravelingForward;

			// Converts the current distance, measured on the center lane, into the matching
			// distance on the target lane.
			targetDistance = targetTrack.GetProjectedDistance(targetDistance, lookForward, TrackLane.Center, lane);
			RAYCASTER.RayOffset = Vector3.up * (vehicle.HeightController.GroundHeight + OVERLAP_SPHERE_RADIUS);

			// For a lane the vehicle is not in, anything overlapping the side point marks the lane
			// as blocked at fraction 0, using the first collider's layer bit.
			if (vehicle.PositionController.CurrentLane != lane)
			{
				Collider[] overlaps = RAYCASTER.OverlapSphere(targetTrack, targetDistance, OVERLAP_SPHERE_RADIUS, lookForward, lane);
				if (overlaps.Length > 0)
				{
					return new TrackLaneState(1 << overlaps[0].gameObject.layer, 0f);
				}
			}

			List<RaycastHit> hits = RAYCASTER.LineCast(targetTrack, lane, lookForward, targetDistance, lookAheadDistance);

			if (hits.Count == 0)
			{
				// EMPTY has mask 0 and fraction 1, so IsOccupied is false.
				return TrackLaneState.EMPTY;
			}

			// bit mask used to later see what types (layers) were in the fan
			int lineCastLayer = 0;
			float lineCastFraction = 1;

			// evaluate the ray casts
			for (int i = 0; i < hits.Count; i++)
			{
				RaycastHit hit = hits[i];

				// A hit whose rigidbody is tagged Slope ends the scan; neither it nor any later
				// entry is counted.
				if(hit.collider.attachedRigidbody.CompareTag("Slope"))
				{
					break;
				}

				int hitLayer = hits[i].collider.gameObject.layer;

				lineCastLayer |= 1 << hitLayer;

				// Keeps the closest hit, e.g. a hit 12 units away with a look-ahead of 30 gives
				// 0.4.
				float fraction = hits[i].distance / lookAheadDistance;
				if (lineCastFraction > fraction)
				{
					lineCastFraction = fraction;
				}
			}
			
			return new TrackLaneState(lineCastLayer, lineCastFraction);
		}
	}

	/// <summary>
	/// Read-only lane result: each set bit marks a layer that was seen, and HitFraction is 1 when
	/// nothing was hit.
	/// </summary>
	public class TrackLaneState
	{
		public static readonly TrackLaneState EMPTY = new TrackLaneState();

		int hitLayer;
		float hitFraction;

		public TrackLaneState(int hitLayer = 0, float hitFraction = 1)
		{
			this.hitLayer = hitLayer;
			this.hitFraction = hitFraction;
		}

		public int HitLayer { get { return hitLayer; } }
		public bool IsOccupied { get { return hitLayer != 0; } }
		public float HitFraction { get { return hitFraction; } }

		public bool DidHitObstacle { get { return DidHitLayer(Layers.OBSTACLE); } }
		public bool DidHitVehicle { get { return DidHitLayer(Layers.VEHICLE); } }
		public bool DidHitBonus { get { return DidHitLayer(Layers.TRACK_BONUS); } }

		public bool DidHitLayer(int layer)
		{
			return (hitLayer & (1 << layer)) != 0;
		}

	}
}
