/*
 * Each physics step, looks for a racer with a better race position, in the same lane, within
 * SLOW_DOWN_RANGE of track distance. When such closeness begins, it sends one VehicleBumpEvent to
 * both vehicles.
 */
namespace Pelsara.LaneRacers.Gameplay
{
	using Events;
	using Framework.Core.ServiceLocator;

	/// <summary>
	/// Detects when a vehicle is about to bump into another vehicle
	/// </summary>
	public class VehicleBumpController : BaseVehicleController
	{
		[Inject]
		private RaceController raceController;

		private bool wasBumped;
		private static float SLOW_DOWN_RANGE = 1.5f;

		/// <inheritdoc />
		public override void Setup(Vehicle vehicle)
		{
			base.Setup(vehicle);
			ServiceInjector.InjectInto(this);
		}

		/// <inheritdoc />
		public override void OnFixedUpdate()
		{
			base.OnFixedUpdate();

			int position = Vehicle.RaceController.RacePosition;
			Blocks.TrackLane lane = Vehicle.PositionController.CurrentLane;
			for (int i = 0; i < raceController.Vehicles.Count; i++)
			{
				Vehicle racer = raceController.Vehicles[i];
				if (racer == Vehicle)
				{
					continue;
				}

				// Only racers whose RacePosition number is smaller than this vehicle's are
				// checked.
				if (racer.RaceController.RacePosition >= position)
				{
					continue;
				}

				if (racer.PositionController.CurrentLane != lane)
				{
					continue;
				}

				float distance = (racer.PositionController.RaceDistance - Vehicle.PositionController.RaceDistance);
				if (distance <= SLOW_DOWN_RANGE)
				{
					// wasBumped makes the event fire only on the first step of a close spell, so
					// distances of 1.2 and then 1.0 send one event. The flag clears on the first
					// step where no racer qualifies.
					if (!wasBumped)
					{
						VehicleBumpEvent data = new VehicleBumpEvent(racer, Vehicle);
						Vehicle.Dispatcher.Dispatch(this, data);
						racer.Dispatcher.Dispatch(this, data);
					}

					wasBumped = true;
					return;
				}
			}

			wasBumped = false;
		}
	}
}
