/*
 * Instant area stun. Starting it plays a shockwave effect on the vehicle's visuals and gives the
 * Stunned ability to every other racing vehicle within the radius read from the configured stat.
 * It then stops itself at once and plays the deploy sound.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Effects;
using Pelsara.LaneRacers.Gameplay.Stats;
using Pelsara.LaneRacers.StateMachine.Vehicle;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
	public class AoeStunAbility : VehicleAbility
	{
		[Inject]
		RaceController raceController;

		StatsType radiusStatType;

		public AoeStunAbility(Vehicle vehicle, int defaultCharges, StatsType radiusStatType)
			: base(vehicle, defaultCharges)
		{
			this.radiusStatType = radiusStatType;
		}
		

		public override void Start()
		{
			base.Start();

			SpawnStunShockwaveEffect();
			StunOtherVehicles();
			Stop();

			PlaySound(DeploySound, vehicle.AbilityAudioPlayer);
		}

		void SpawnStunShockwaveEffect()
		{
			EffectController controller = SimplePool.SpawnType<EffectPoolType>(EffectPoolType.StunShockwaveEffect).
				GetComponent<EffectController>();

			GameObject targetObject = vehicle.VisualsController.gameObject;
			controller.Play(targetObject);
		}

		void StunOtherVehicles()
		{
			// The radius is read at activation time from the stat type the factory passed in.
			BaseStat statsType = vehicle.StatsContainer[radiusStatType];
			StunOtherVehicles(statsType.CurrentValue);
		}

		void StunOtherVehicles(float radius)
		{
			for (int i = 0; i < raceController.Vehicles.Count; i++)
			{
				Vehicle targetVehicle = raceController.Vehicles[i];
				if(targetVehicle == vehicle)
				{
					continue;
				}

				// Vehicles not in RacingState are skipped.
				if(!(targetVehicle.StateMachine.CurrentState is RacingState))
				{
					continue;
				}

				bool inRadius = WithinRadius(vehicle, targetVehicle, radius);
				if(!inRadius)
				{
					continue;
				}

				targetVehicle.AbilityController.StartAbility(VehicleAbilityType.Stunned);
			}
		}

		bool WithinRadius(Vehicle from, Vehicle target, float radius)
		{
			// Straight-line world distance; a vehicle exactly at the radius counts as inside.
			float distance = Vector3.Distance(from.transform.position, target.transform.position);
			return distance <= radius;
		}
	}
}
