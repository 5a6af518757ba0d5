namespace Pelsara.LaneRacers.Gameplay
{
	using Events;
	using Stats;
	using UnityEngine;

	/// <summary>
	/// Controls a vehicles position behaviour through the race.
	/// </summary>
	public class VehiclePositionController : TrackPositionController, IVehicleBehaviour, IRaceBehaviour
	{
		private BaseStat accelerationStat;
		private BaseStat decelerationStat;

		Vehicle vehicle;

		/// <summary>
		/// The current movement stat from the vehicles stats container.
		/// </summary>
		public BaseStat MovementSpeedStat { get; private set; }

		protected override float MovementSpeed
		{
			get { return MovementSpeedStat.CurrentValue; }
		}

		/// <summary>
		/// Set up the vehicle when the race starts for the first time.
		/// </summary>
		public void Setup(Vehicle vehicle)
		{
			MovementSpeedStat = vehicle.StatsContainer.GetStats(StatsType.MovementSpeed);
			// Speed starts at 0 and builds up toward the stat's maximum through acceleration.
			MovementSpeedStat.SetCurrentValue(0);
			accelerationStat = vehicle.StatsContainer.GetStats(StatsType.Acceleration);
			decelerationStat = vehicle.StatsContainer.GetStats(StatsType.Deceleration);

			vehicle.Dispatcher.Listen<VehicleCrashEvent>(OnVehicleCrash);

			this.vehicle = vehicle;
		}

		/// <summary>
		/// Moves the vehicle along the track in the forward direction using the movement speed.
		/// </summary>
		public override void MoveForward()
		{
			UpdateMovementSpeed(Time.fixedDeltaTime);
			base.MoveForward();    
		}

		/// <summary>
		/// Updates the vehicle movement speed
		/// </summary>
		/// <param name="deltaTime"></param>
		private void UpdateMovementSpeed(float deltaTime)
		{
			// Apply speed increases or decreases
			float MAX = MovementSpeedStat.GetMaxValue();
			float CURRENT = MovementSpeedStat.CurrentValue;

			// The speed moves toward the maximum from either side and is clamped so it never
			// overshoots.
			if (CURRENT < MAX)
			{
				// Example: 10 + 5 acceleration times 0.02 gives 10.1, capped at the maximum.
				CURRENT += accelerationStat.CurrentValue * deltaTime;
				CURRENT = Mathf.Min(CURRENT, MAX);
			}
			else if (CURRENT > MAX)
			{
				CURRENT -= decelerationStat.CurrentValue * deltaTime;
				CURRENT = Mathf.Max(CURRENT, MAX);
			}

			MovementSpeedStat.SetCurrentValue(CURRENT);
		}

		public override void OnRaceFinished()
		{
			// Finishing the race runs the base reset and then stops the vehicle.
			base.OnReset();

			MovementSpeedStat.SetCurrentValue(0);
		}

		private void OnVehicleCrash(VehicleCrashEvent obj)
		{
			// A crash drops the speed to 0 and acceleration builds it back up.
			MovementSpeedStat.SetCurrentValue(0);
		}

		protected override void OnBlockChanged(Blocks.BlockTrack current)
		{
			base.OnBlockChanged(current);

			vehicle.Dispatcher.Dispatch(this, new VehicleChangeBlockEvent() { Current = current.Block });
		}
	}
}
