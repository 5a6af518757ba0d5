/*
 * At race start, dispatches an AbilityPickupEvent carrying the serialized ability configs, but
 * only once the onboarding races are done. Initialize subscribes to the start-race transition, and
 * OnDestroy unsubscribes from that same transition when the vehicle is still set.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Stats;
using Pelsara.LaneRacers.Tutorials;
using UnityEngine;

namespace Pelsara.LaneRacers.Perks
{
	public class PerkStartRandomPickup : PerkAbility
	{
		[Inject]
		private TutorialService tutorialService;

		[SerializeField]
		private Gameplay.AbilityPickup.VehicleAbilityConfig[] abilities;

		public override void Initialize(Perk perk, Vehicle vehicle)
		{
			base.Initialize(perk, vehicle);

			// Injection has to happen before the tutorial check reads tutorialService.
			ServiceInjector.InjectInto(this);

			// Before onboarding is complete no handler is attached, so the perk stays inert for
			// this vehicle.
			if (!tutorialService.DidCompleteOnboardingRaces())
			{
				return;
			}

			Vehicle.StateMachine.GetTransition<StateMachine.Vehicle.StartRaceTransition>().OnStartTransitionEvent += OnRaceStart;
		}

		private void OnRaceStart()
		{
			Vehicle.Dispatcher.Dispatch(this, new AbilityPickupEvent() { Abilities = abilities });
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			if (Vehicle != null)
			{
				Vehicle.StateMachine.GetTransition<StateMachine.Vehicle.StartRaceTransition>().OnStartTransitionEvent -= OnRaceStart;
			}
		}
	}
}
