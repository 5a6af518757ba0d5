/*
 * Calls HandleTriggerEvent when the player vehicle reaches the Block on the same GameObject. On
 * enable it listens to the current player vehicle's block changes, and it moves that listener to
 * any vehicle announced by a later init event. While WaitForPlayState is set and the game is not
 * in PlayState, block entries are ignored. If the trigger is blocked at enable time, it also hooks
 * the race start transition and fires then if the vehicle already stands on this block.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.StateMachine;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.Tutorials;
using UnityEngine;

namespace Pelsara.LaneRacers.Blocks
{
	/// <summary>
	/// Within the scene these triggers will be activated when the player enters a certain block.
	/// </summary>
	public abstract class PlayerEnterBlockTrigger : MonoBehaviour
	{
		protected abstract void HandleTriggerEvent();

		public bool WaitForPlayState = true;

		[Inject]
		private GameStateMachine gameStateMachine;
		[Inject]
		private RaceController raceController;
		[Inject]
		private IEventTracker dispatcher;

		private Block block;
		private Vehicle activeVehicle;

		private void Awake()
		{
			ServiceInjector.InjectInto(this);

			block = GetComponent<Block>();
		}

		private void OnEnable()
		{

			InitializeVehicle(raceController.PlayerVehicle);

			dispatcher.Listen<PlayerVehicleInitEvent>(PlayerVehicleInitEvent);

			// Without this hook, a vehicle placed on this block before the race starts would never
			// fire, because no later block change reports it.
			if(IsTriggerBlocked())
			{
				gameStateMachine.GetTransition<StartRaceTransition>().OnStartTransitionEvent += OnRaceStartedEvent;
			}
		}

		private void OnRaceStartedEvent()
		{
			if(activeVehicle != null && activeVehicle.PositionController.CurrentTrack.Block == block)
			{
				HandleTriggerEvent();
			}
		}

		private void PlayerVehicleInitEvent(PlayerVehicleInitEvent data)
		{
			InitializeVehicle(data.vehicle);
		}

		private void OnDisable()
		{
			DisposeCurrentVehicle();

			dispatcher.ReleaseAll(this);

			gameStateMachine.GetTransition<StartRaceTransition>().OnStartTransitionEvent -= OnRaceStartedEvent;
		}

		private void InitializeVehicle(Vehicle vehicle)
		{
			// Releasing the previous vehicle first means only one vehicle's block events reach
			// this trigger at a time.
			DisposeCurrentVehicle();

			if(vehicle != null)
			{
				vehicle.Dispatcher.Listen<VehicleChangeBlockEvent>(OnVehicleChangedBlockEvent);

				activeVehicle = vehicle;
			}
		}

		private void DisposeCurrentVehicle()
		{
			if(activeVehicle != null)
			{
				activeVehicle.Dispatcher.ReleaseAll(this);
			}

			activeVehicle = null;
		}

		private void OnVehicleChangedBlockEvent(VehicleChangeBlockEvent data)
		{
			if(data.Current == block)
			{
				if(IsTriggerBlocked())
				{
					return;
				}

				HandleTriggerEvent();
			}
		}

		private bool IsTriggerBlocked()
		{
			// When WaitForPlayState is false, this is never blocked.
			return WaitForPlayState && gameStateMachine.CurrentState != gameStateMachine.GetState<PlayState>();
		}
	}
}
