using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.StateMachine.Game;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
	using Events;
	using Framework.Core.ServiceLocator;

	public class VehicleRaceController : BaseVehicleController
	{
		private float startTime;
		private float finishTime;

        [Inject]
        private GameStateMachine stateMachine;

		public VehicleRaceController()
		{
		}

		/// <summary>
		/// The current lap 
		/// </summary>
		public int CurrentLap { get; set; }

		/// <summary>
		/// The current Position during the race
		/// </summary>
		public int RacePosition { get; private set; }

		/// <summary>
		/// The position when a vehicle crossed the finish line.
		/// </summary>
		public int FinishPosition { get; private set; }

		/// <summary>
		/// The coins picked up during the race.
		/// </summary>
		public Currency PickedUpCoins { get; private set; }

		/// <summary>
		/// The competitor that the vehicle is represent
		/// </summary>
		public Competitor Competitor { get; set; }

		/// <summary>
		/// The vehicle race time
		/// </summary>
		public float RaceTime { get; private set; }

		/// <summary>
		/// Returns the finish race time
		/// </summary>
		public float GetFinishTime()
		{
			// Only meaningful after CrossedFinishline; before that it reads 0 or a stale finish
			// time.
			return finishTime - startTime;
		}

		/// <summary>
		/// Set the race position. Triggers an setRaceposition event when
		/// the new position hasn't already been set.
		/// </summary>
		/// <param name="newPosition">The new race position to set.</param>
		public void SetRacePosition(int newPosition)
		{
			if (newPosition == RacePosition)
			{
				return;
			}

			// OldPosition is read before the property is overwritten; the event is sent only when
			// the position changes.
			Vehicle.Dispatcher.Dispatch(this, new VehicleRacePositionChangedEvent() { NewPosition = newPosition, OldPosition = RacePosition });
			RacePosition = newPosition;
		}

		public override void Setup(Vehicle vehicle)
		{
			base.Setup(vehicle);
			ServiceInjector.InjectInto(this);
			PickedUpCoins = new Currency();
		}

		public override void OnRaceStart()
		{
			base.OnRaceStart();

			Vehicle.Dispatcher.Listen<CoinPickupEvent>(OnCoinPickup);
			// Race time is measured with Time.time, which is scaled and counts paused time the
			// same way.
			startTime = Time.time;
			RaceTime = 0;
		}

		public void CrossedFinishline()
		{
			// The position is frozen at the moment of crossing, while RacePosition can keep
			// changing.
			FinishPosition = RacePosition;
			finishTime = Time.time;
		}

		private void OnCoinPickup(CoinPickupEvent data)
		{
			PickedUpCoins.AddAmount(data.Amount);
		}

		/// <inheritdoc />
		public override void OnFixedUpdate()
		{
			base.OnFixedUpdate();
			// Recalculated every fixed tick, so a value set by SetRaceTime lasts only until the
			// next tick.
			RaceTime = Time.time - startTime;
			Vehicle.Dispatcher.Dispatch(this, new VehicleRaceTimeUpdateEvent() { RaceTime = RaceTime });
		}

		/// <inheritdoc />
		public override void OnReset()
		{
			base.OnReset();
			// Mirrors the listener added in OnRaceStart, so a reset must come between starts.
			Vehicle.Dispatcher.Release<CoinPickupEvent>(this);

			CurrentLap = 0;
			RaceTime = 0f;

			PickedUpCoins.ResetAmount();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			Vehicle.Dispatcher.ReleaseAll(this);
		}

		/// <summary>
		/// Manually set race time
		/// </summary>
		/// <param name="targetRaceTime">target race time in seconds</param>
		public void SetRaceTime(float targetRaceTime)
		{
			RaceTime = targetRaceTime;
		}
	}
}
