/*
 * Timed area stun. Until the duration stat has elapsed, every frame each other racing vehicle
 * within the radius stat is given the Stunned ability, and an AbilityHitEvent is sent from this
 * vehicle. The stats are fetched on Start, and the ability stops itself when time runs out.
 */
using System.Collections;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Effects;
using Pelsara.LaneRacers.Gameplay.Stats;
using Pelsara.LaneRacers.StateMachine.Vehicle;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
	public class BigHornAbility : VehicleAbility
	{
		[Inject]
		RaceController raceController;

		WaitForEndOfFrame waitForEndOfFrame;

		BaseStat radius;
		BaseStat duration;
		
		public BigHornAbility(Vehicle vehicle, int defaultCharges)
			: base(vehicle, defaultCharges)
		{
			ServiceInjector.InjectInto(this);

			waitForEndOfFrame = new WaitForEndOfFrame();
		}

		public override void Start()
		{
			base.Start();
			radius = vehicle.StatsContainer[StatsType.BigHornRadius];
			duration = vehicle.StatsContainer.GetStats(StatsType.BigHornDuration);
			StartAbilityRoutine(SlowDownEnumerator());

			PlaySound(DeploySound, vehicle.AbilityAudioPlayer);
		}

		/// <summary>
		/// Empty, so restarting does nothing while the effect runs.
		/// </summary>
		public override void Restart()
		{
		}

		IEnumerator SlowDownEnumerator()
		{
			float startTime = Time.time;
			// Both stat objects are read on every loop, so a change to their current values takes
			// effect mid-effect; with a duration of 3 the loop runs until 3 seconds have passed.
			while (duration.CurrentValue > Time.time - startTime)
			{
				for (int i = 0; i < raceController.Vehicles.Count; i++)
				{
					Vehicle targetVehicle = raceController.Vehicles[i];
					if(targetVehicle == vehicle)
					{
						continue;
					}

					if (!(targetVehicle.StateMachine.CurrentState is RacingState))
					{
						continue;
					}

					bool inRadius = WithinRadius(vehicle, targetVehicle, radius.CurrentValue);
					if(inRadius)
					{
						EnterAbilityRadius(targetVehicle);
					}
				}

				yield return waitForEndOfFrame;
			}

			Stop();
		}

		void EnterAbilityRadius(Vehicle target)
		{
			// Fires on every frame a target stays in range, not once per target.
			target.AbilityController.StartAbility(VehicleAbilityType.Stunned);
			vehicle.Dispatcher.Dispatch(this, new Events.AbilityHitEvent(target, VehicleAbilityType.Ram));
		}

		bool WithinRadius(Vehicle from, Vehicle target, float radius)
		{
			float distance = Vector3.Distance(from.transform.position, target.transform.position);
			return distance <= radius;
		}
	}
	

}
