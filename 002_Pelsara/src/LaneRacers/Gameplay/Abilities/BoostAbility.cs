/*
 * Timed boost. Start clears oil-slick and stun effects and adds a flat movement-speed modifier and
 * an acceleration percentage modifier, both read from the configured stats. It also pushes the
 * boost camera, listens for obstacle hits and announces the boost. Stop reverses each of these
 * steps, and it runs either when the timer ends or on a breakthrough obstacle hit.
 */
using System.Collections;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.Camera;
using Pelsara.LaneRacers.Gameplay.Stats;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
	public class BoostAbility : VehicleAbility
	{
		StatModifierValue trackBoostModifier;
		StatModifierPercentage accelerationModifier;

		StatsType durationType;
		StatsType valueType;
		StatsType accelerationType;

		public BoostAbility(Vehicle vehicle, StatsType durationType, StatsType valueType, StatsType accelerationType)
			:base(vehicle, 1)
		{
			this.durationType = durationType;
			this.valueType = valueType;
			this.accelerationType = accelerationType;

			trackBoostModifier = new StatModifierValue(0, false);
			accelerationModifier = new StatModifierPercentage(0.0f);
		}
		
		public override void Start()
		{
			base.Start();

			vehicle.AbilityController.StopAbility( VehicleAbilityType.OilslickEffect );
			vehicle.AbilityController.StopAbility( VehicleAbilityType.Stunned );

			// The values are copied into the modifiers here, so stat changes during the boost do
			// not alter them.
			trackBoostModifier.Value = GetBoostValue();
			accelerationModifier.Percentage = GetAccelerationPercentage();

			vehicle.StatsContainer[StatsType.MovementSpeed].AddModifier(trackBoostModifier, false);
			vehicle.StatsContainer[StatsType.Acceleration].AddModifier(accelerationModifier);

			vehicle.AnimationController.PlayStartRace();
			vehicle.DispatchCameraOperatorAddToStackEvent(CameraConfig.SecondaryBoostCameraConfig);
			vehicle.Dispatcher.Listen<VehicleObstacleHitEvent>(OnBreakThroughObstacle);
			vehicle.Dispatcher.Dispatch(this, new VehicleBoostEvent(true));

			StartAbilityRoutine(TrackBoostAbilityEnumerator());

			PlaySound(DeploySound, vehicle.AbilityAudioPlayer);
		}

		void OnBreakThroughObstacle(VehicleObstacleHitEvent data)
		{
			// Only a breakthrough collision ends the boost early.
			if(data.CollisionType == ObstacleCollisionType.Breakthrough)
			{
				Stop();
			}
		}

		public override void Restart()
		{
			// Drops the running timer and starts a new one, so the full duration counts again from
			// now.
			ResetAbilityRoutine();
			StartAbilityRoutine(TrackBoostAbilityEnumerator());
		}

		IEnumerator TrackBoostAbilityEnumerator()
		{
			yield return new WaitForSeconds(GetBoostDuration());
			Stop();
		}

		public override void Stop()
		{
			base.Stop();
			vehicle.StatsContainer[StatsType.MovementSpeed].RemoveModifier(trackBoostModifier, false);
			vehicle.StatsContainer[StatsType.Acceleration].RemoveModifier(accelerationModifier);
			vehicle.DispatchCameraOperatorRemoveFromStackEvent(CameraConfig.SecondaryBoostCameraConfig);
			vehicle.Dispatcher.Dispatch(this, new VehicleBoostEvent(false));
			// Releases the listener that Start registered.
			vehicle.Dispatcher.Release<VehicleObstacleHitEvent>(this);
		}

		/// <summary>
		/// Virtual; the default reads the stat type given to the constructor, as do the two getters
		/// below.
		/// </summary>
		public virtual float GetBoostDuration()
		{
			return vehicle.StatsContainer[durationType].CurrentValue;
		}

		public virtual float GetBoostValue()
		{
			return vehicle.StatsContainer[valueType].CurrentValue;
		}

		public virtual float GetAccelerationPercentage()
		{
			return vehicle.StatsContainer[accelerationType].CurrentValue;
		}
	}
}
