/*
 * Base behaviour for a vehicle on the ground: each physics step moves it forward and updates its
 * rotation, and hit events subscribed on entry decide whether it crashes or explodes. Listeners
 * are registered in EnterState and all released together in ExitState; AI vehicles also listen for
 * bumps.
 */
using DG.Tweening;
using Pelsara.LaneRacers.Events;
using UnityEngine;

namespace Pelsara.LaneRacers.StateMachine.Vehicle
{
	/// <summary>
	/// Defines the behaviour of a vehicle that is touching the ground.
	/// </summary>
	public class RacingState : VehicleState
	{
		protected override void EnterState()
		{
			base.EnterState();

			Vehicle.Dispatcher.Listen<VehicleObstacleHitEvent>(OnObstacleHitEvent);
			Vehicle.Dispatcher.Listen<VehicleHitRocketEvent>(OnHitRocketEvent);
			Vehicle.Dispatcher.Listen<VehicleHitRamEvent>(OnHitRam);

			if(Vehicle.IsPlayer() == false)
			{
				Vehicle.Dispatcher.Listen<VehicleBumpEvent>(OnBumpEvent);
			}
		}

		protected override void FixedUpdateState()
		{
			base.FixedUpdateState();

			Vehicle.PositionController.MoveForward();
			Vehicle.RotationController.UpdateRotation();
		}
		

		protected override void ExitState()
		{
			Vehicle.Dispatcher.ReleaseAll(this);
		}

		private void OnHitRocketEvent(VehicleHitRocketEvent data)
		{
			// A vehicle's own rocket never destroys it.
			if (data.Owner == Vehicle)
			{
				return;
			}

			VehicleStateMachine.DoTransition<ExplodeTransition>();
		}

		protected virtual void OnObstacleHitEvent(VehicleObstacleHitEvent data)
		{
			// Glance handle

			if(data.CollisionType != Gameplay.ObstacleCollisionType.FullHit)
			{
				return;
			}

			// CrashState receives the hit data before the transition enters it.
			VehicleStateMachine.GetState<CrashState>().CrashData = data;
			VehicleStateMachine.DoTransition<CrashTransition>();
		}

		private void OnBumpEvent(VehicleBumpEvent data)
		{
			// Fires only when this AI is the rear vehicle and the front one is the player.
			if(data.VehicleInBack == Vehicle 
				&& data.VehicleInFront.IsPlayer())
			{
				Vehicle.Dispatcher.Dispatch(this, new AbilityTriggerEvent(Gameplay.Abilities.VehicleAbilityType.ObstacleEffect));
			}
		}

		void OnHitRam(VehicleHitRamEvent obj)
		{
			if (obj.Owner == Vehicle)
				return;

			VehicleStateMachine.DoTransition<ExplodeTransition>();
		}
	}
}
