/*
 * Vehicle state for an explosion. Like a crash, it dispatches a crash event, stops abilities and
 * pushes the crash camera config, then after the crash recovery time stat returns through
 * RecoverTransition with invincibility. Unlike CrashState, it keeps the vehicle's lane and removes
 * the camera config only when the state exits.
 */
using Pelsara.Framework.Routines;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.Abilities;
using Pelsara.LaneRacers.Gameplay.Camera;
using Pelsara.LaneRacers.Gameplay.Stats;
using UnityEngine;

namespace Pelsara.LaneRacers.StateMachine.Vehicle
{
	public class ExplodeState : VehicleState
	{

		private Routine recoverRoutine;

		protected override void EnterState()
		{
			base.EnterState();
			var recoveryTime = this.Vehicle.StatsContainer[StatsType.CrashRecoveryTime];

			this.Vehicle.Dispatcher.Dispatch(this, new VehicleCrashEvent() { Vehicle = this.Vehicle });

			this.Vehicle.AbilityController.StopAllAbilities();
			this.Vehicle.AnimationController.PlayExplode();
			this.Vehicle.DispatchCameraOperatorAddToStackEvent(CameraConfig.CrashCameraConfig);
			this.recoverRoutine = Routine.WaitForSeconds(recoveryTime.CurrentValue, this.RecoverFromCrash);
			

		}

		private void RecoverFromCrash()
		{
			this.VehicleStateMachine.DoTransition<RecoverTransition>();
			this.Vehicle.AbilityController.StartAbility(VehicleAbilityType.Invincible);

			// Rounds a fractional lane position to the nearest whole lane.
			this.Vehicle.PositionController.TrackLanePosition = Mathf.Round(this.Vehicle.PositionController.TrackLanePosition);
		}

		protected override void ExitState()
		{
			base.ExitState();
			// Stops a pending recovery if the state is left before it fires.
			if (this.recoverRoutine != null && this.recoverRoutine.Running)
			{
				this.recoverRoutine.Stop();
			}
			this.recoverRoutine = null;

			this.Vehicle.DispatchCameraOperatorRemoveFromStackEvent(CameraConfig.CrashCameraConfig);
		}


	}


}
