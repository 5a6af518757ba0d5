/*
 * Vehicle state for a crash against an obstacle. On entry it stops abilities, plays crash
 * animations and camera feedback, and schedules recovery after the vehicle's crash recovery time
 * stat. Recovery moves the vehicle to a lane clear of the obstacle and of nearby hits, leaves
 * through RecoverTransition and grants invincibility. CrashData must be set before entry, since
 * recovery reads its obstacle.
 */
using Pelsara.Framework.Routines;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Abilities;
using Pelsara.LaneRacers.Gameplay.Camera;
using Pelsara.LaneRacers.Gameplay.Stats;
using System;
using UnityEngine;

namespace Pelsara.LaneRacers.StateMachine.Vehicle
{
	public class CrashState : VehicleState
	{

		/// <summary>
		/// Static, so every CrashState instance shares one caster.
		/// </summary>
		private static readonly BlockTrackCaster RAYCASTER = new BlockTrackCaster(10.0f, new Vector3(0f, 0.2f, 0f), Layers.OBSTACLE_MASK);
		private Routine recoverRoutine;

		private const float OVERLAP_RADIUS = 0.5f;
		private float CAM_SHAKE_STRENGH = 1.5f;
		private float CAM_SHAKE_DURATION = 0.33f; 
		private float CAM_SHAKE_SPEED = 10.0f;

		public VehicleObstacleHitEvent CrashData { get; set; }
		protected override void EnterState()
		{
			base.EnterState();
			var recoveryTime = this.Vehicle.StatsContainer[StatsType.CrashRecoveryTime];

			this.Vehicle.Dispatcher.Dispatch(this, new VehicleCrashEvent() { Vehicle = this.Vehicle });

			this.Vehicle.AbilityController.StopAllAbilities();
			this.Vehicle.AnimationController.PlayCrash();
			this.Vehicle.Character.AnimationController.PlayHit(CharacterAnimationController.AnimationHitType.Blocking);

			this.Vehicle.DispatchCameraOperatorAddToStackEvent(CameraConfig.CrashCameraConfig);
			this.Vehicle.Dispatcher.Dispatch(this, new CameraShakeEvent(CAM_SHAKE_STRENGH, CAM_SHAKE_SPEED, CAM_SHAKE_DURATION));

			// Kept so that ExitState can cancel recovery if the state is left some other way
			// first.
			this.recoverRoutine = Routine.WaitForSeconds(recoveryTime.CurrentValue, this.RecoverFromCrash);

			// This routine is not kept, so the crash camera config is removed after 0.2 seconds
			// even if the state has been left by then.
			Routine.WaitForSeconds(0.2f, () =>
			{
				this.Vehicle.DispatchCameraOperatorRemoveFromStackEvent(CameraConfig.CrashCameraConfig);
			});
		}

		private void RecoverFromCrash()
		{

			var targetLane = this.GetFreeLane(CrashData.Obstacle.TrackObject);

			// The position is set to the chosen lane before leaving the state, and after the
			// transition and invincibility it is rounded to a whole number.
			this.Vehicle.PositionController.TrackLanePosition = (int)targetLane;
			this.VehicleStateMachine.DoTransition<RecoverTransition>();
			this.Vehicle.AbilityController.StartAbility(VehicleAbilityType.Invincible);

			this.Vehicle.PositionController.TrackLanePosition = Mathf.Round(this.Vehicle.PositionController.TrackLanePosition);
		}

		private TrackLane GetFreeLane(TrackObject trackObject)
		{
			var currentDistance = this.Vehicle.PositionController.CurrentDistance;
			var forward = this.Vehicle.PositionController.IsTravelingForward;
			var track = this.Vehicle.PositionController.CurrentTrack;

			// Lanes are the integers -1, 0 and 1, and the step points toward the centre. From lane
			// 1 the candidates are 1, 0, -1, and from -1 they are -1, 0, 1.
			var currentOffset = (int)this.Vehicle.PositionController.CurrentLane * -1;

			if (currentOffset == 0)
			{
				// From the centre lane the direction is random. With a step of -1 the candidates
				// are 0, -1, then -2 wrapped to 1.
				currentOffset = (UnityEngine.Random.Range(0.0f, 1.0f) < 0.5f) ? 1 : -1;
			}


			var currentLane = (int)this.Vehicle.PositionController.CurrentLane;

			for (int i = 0; i < 3; i++)
			{
				var laneIndex = i * currentOffset + currentLane;

				if (laneIndex < -1)
				{
					laneIndex = 3 + laneIndex;
				}

				if (laneIndex > 1)
				{
					laneIndex -= 3;
				}

				TrackLane testLane = (TrackLane)laneIndex;

				// Skip lanes the crashed-into object occupies, then lanes with any overlap hit at
				// the current distance.
				if (trackObject.IsOccupiedLane(testLane))
					continue;

				var hits = RAYCASTER.OverlapSphere(track, currentDistance, OVERLAP_RADIUS, forward, testLane);

				if (hits.Length == 0)
				{
					return testLane;
				}
			}

			// No free lane found, so the vehicle stays in its current lane.
			return this.Vehicle.PositionController.CurrentLane;
		}

		protected override void ExitState()
		{
			base.ExitState();
			// Cancel a pending recovery so that RecoverFromCrash cannot fire after the state is
			// left.
			if (this.recoverRoutine != null && this.recoverRoutine.Running)
			{
				this.recoverRoutine.Stop();
			}
			this.recoverRoutine = null;

		}
	}
}
