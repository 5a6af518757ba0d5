/*
 * Drives an AI vehicle by polling two action resolvers on a timed loop. The play transition fires
 * a nitro trigger and starts the loop. Each tick builds a fresh WorldContext from lane casts and
 * runs the ability resolver before the movement resolver. The finished and quit transitions stop
 * the loop and reset both resolvers, and Dispose also unsubscribes from all three transitions.
 */
using System.Collections;
using System.Collections.Generic;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Routines;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Gameplay.Abilities;
using Pelsara.LaneRacers.Gameplay.Stats;
using Pelsara.LaneRacers.StateMachine.Game;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.AI
{
	public class VehicleAiInputController : VehicleInputController
	{
		[Inject] RaceController raceController;
		[Inject] GameStateMachine gameStateMachine;

		public float LookAheadDistance { get; set; }
		public bool UsePickups { get; set; }

		Routine aiRoutine;
		/// <summary>
		/// Wait between ticks: 0.1 seconds until SetReactionTime replaces it.
		/// </summary>
		YieldInstruction yieldInstruction = new WaitForSeconds(0.1f);

		AiActionResolver secondaryResolver = new AiActionResolver(new AIAction[]
		{
			new PositionAbilityAction(VehicleAbilityType.NitroBoost, VehicleInputType.Up, -1, false),
			new RamAbilityAction(true),
			new PositionAbilityAction(VehicleAbilityType.Rocket, VehicleInputType.Tap, -1, true),
			new PositionAbilityAction(VehicleAbilityType.DropOilSlick, VehicleInputType.Tap, 2, true),
			new IdleAction(0.33f),
		}, true);

		AiActionResolver movementResolver = new AiActionResolver(new AIAction[]
		{
			new MoveAction(TrackLane.Left),
			new MoveAction(TrackLane.Right),
			new IdleAction(0.1f),
		}, false);

		public VehicleAiInputController()
		{
			gameStateMachine.GetTransition<PlayTransition>().OnStartTransitionEvent += OnStartGameEvent;
			gameStateMachine.GetTransition<FinishedRaceTransition>().OnStartTransitionEvent += OnRaceFinished;
			gameStateMachine.GetTransition<QuitRaceTransition>().OnStartTransitionEvent += OnRaceQuit;

			// Default look-ahead of 30, the distance each WorldContext casts ahead in every lane.
			LookAheadDistance = 30;
		}

		public override void Dispose()
		{
			base.Dispose();

			StopInputRoutine();

			gameStateMachine.GetTransition<PlayTransition>().OnStartTransitionEvent -= OnStartGameEvent;
			gameStateMachine.GetTransition<FinishedRaceTransition>().OnStartTransitionEvent -= OnRaceFinished;
			gameStateMachine.GetTransition<QuitRaceTransition>().OnStartTransitionEvent -= OnRaceQuit;
		}

		public void SetReactionTime(float reactionTime)
		{
			// The loop reads this field at every yield, so a new reaction time applies from the
			// next tick on.
			yieldInstruction = new WaitForSeconds(reactionTime);
		}

		void OnStartGameEvent()
		{
			Vehicle.Dispatcher.Dispatch(this, new Events.AbilityTriggerEvent(VehicleAbilityType.NitroBoost));
			aiRoutine = Routine.Start(MockupAiInputEnumerator());
		}
		void OnRaceQuit()
		{
			StopInputRoutine();

			secondaryResolver.Reset();
			movementResolver.Reset();
		}

		void OnRaceFinished()
		{
			StopInputRoutine();

			secondaryResolver.Reset();
			movementResolver.Reset();
		}

		void StopInputRoutine()
		{
			// A second call, or a call before any race started, returns here.
			if(aiRoutine == null)
			{
				return;
			}

			aiRoutine.Stop();
			aiRoutine = null;
		}

		IEnumerator MockupAiInputEnumerator()
		{
			while(true)
			{
				// While there is no vehicle or state machine, or the current track is tagged
				// FinishBlock, the tick only waits.
				if (Vehicle == null || Vehicle.StateMachine == null || 
					Vehicle.PositionController.CurrentTrack.CompareTag("FinishBlock"))
				{
					yield return yieldInstruction;
					continue;
				}

				WorldContext context = new WorldContext(this, raceController.PlayerVehicle, LookAheadDistance);
				
				secondaryResolver.Run(this, context);
				movementResolver.Run(this, context);

				yield return yieldInstruction;
			}
		}
	}
}
