/*
 * Moves a vehicle sideways by tweening a continuous lane position and copying each value into its
 * position controller. Subclasses choose the target and react to input and tween completion; exit
 * kills the tween and turns any turbo pad hit seen meanwhile into a track boost.
 */
using DG.Tweening;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Events;
using UnityEngine;

namespace Pelsara.LaneRacers.StateMachine.Vehicle
{
	/// <summary>
	/// Defines the behaviour for a vehicle switching from one lane to another.
	/// </summary>
	public class SwitchLaneState : RacingState
	{
		protected Tween switchLaneTween;
		/// <summary>
		/// Lateral position being tweened; mirrors PositionController.TrackLanePosition after each
		/// tween update.
		/// </summary>
		protected float lanePosition;

		float switchLaneDuration;

		private bool boostAfterSwitch;

		protected virtual float TargetLanePosition()
		{
			return 0;
		}

		protected virtual TrackLane TargetLane()
		{
			return (TrackLane)TargetLanePosition();
		}

		protected override void EnterState()
		{
			base.EnterState();
			// Read before StartLaneSwitch, whose interpolation and tween start from this value.
			lanePosition = Vehicle.PositionController.TrackLanePosition;

			StartLaneSwitch(TargetLanePosition());

			Vehicle.Dispatcher.Listen<Gameplay.VehicleInputType>(OnVehicleInput);
			Vehicle.Dispatcher.Listen<VehicleHitTurboPadEvent>(OnHitTurboPad);
		}

		private void OnHitTurboPad(VehicleHitTurboPadEvent turboPadEvent)
		{
			boostAfterSwitch = true;
		}

		protected void StartLaneSwitch(float targetLanePosition)
		{
			// Killing a running tween keeps two tweens from writing the position at once.
			if (switchLaneTween != null && switchLaneTween.IsPlaying())
			{
				switchLaneTween.Kill();
			}

			if (Vehicle.IsPlayer())
			{
				// Player switches jump 30% of the way first: from 0 toward -1 the tween starts at
				// -0.3 and lasts 0.12 s; AI tweens take 0.24 s with no jump.
				lanePosition = Mathf.Lerp(lanePosition, targetLanePosition, 0.3f);
				switchLaneDuration = 0.12f;
			}
			else
			{
				switchLaneDuration = 0.24f;
			}
			
			switchLaneTween = DOTween.To(() => lanePosition, UpdateTween, targetLanePosition, switchLaneDuration)
						.SetEase(Ease.OutQuad).SetUpdate(UpdateType.Fixed).OnComplete(OnLaneSwitchComplete);
		}

		protected void UpdateTween(float value)
		{
			lanePosition = value;
			Vehicle.PositionController.TrackLanePosition = lanePosition;
		}

		protected virtual void OnVehicleInput(Gameplay.VehicleInputType vehicleInputType)
		{

		}

		protected virtual void OnLaneSwitchComplete()
		{

		}

		protected override void ExitState()
		{
			base.ExitState();

			if (boostAfterSwitch == true)
			{
				Vehicle.AbilityController.StartAbility(Gameplay.Abilities.VehicleAbilityType.TrackBoost);
			}

			boostAfterSwitch = false;

			if (switchLaneTween != null)
			{
                switchLaneTween.Kill();
            }

			switchLaneTween = null;

			Vehicle.AnimationController.PlaySwitchedLane();

			Vehicle.Dispatcher.Release<Gameplay.VehicleInputType>(this);
			Vehicle.Dispatcher.Release<VehicleHitTurboPadEvent>(this);
		}
	}
}
