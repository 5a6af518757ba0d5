/*
 * Setup and teardown messages for player and AI vehicles; the init messages hold read-only
 * references, and the disposed ones derive from VehicleDisposedEvent and add nothing but a
 * distinct type.
 */
using Pelsara.LaneRacers.Gameplay;

namespace Pelsara.LaneRacers.Events
{
    public class PlayerVehicleInitEvent
    {        
        public readonly Vehicle vehicle;
        public readonly VehiclePlayerInputController controller;

        /// <summary>
        /// The player message also carries the VehiclePlayerInputController passed with the
        /// vehicle.
        /// </summary>
        public PlayerVehicleInitEvent(Vehicle playerVehicle, VehiclePlayerInputController playerController)
		{
            vehicle = playerVehicle;
            controller = playerController;
        }
    }

	public class PlayerVehicleDisposedEvent : VehicleDisposedEvent
	{
		public PlayerVehicleDisposedEvent(Vehicle vehicle):base(vehicle)
		{
		}
	}

	public class AiVehicleInitEvent
    {
		public readonly Vehicle vehicle;

		public AiVehicleInitEvent(Vehicle aiVehicle)
		{
			vehicle = aiVehicle;
		}
	}

	public class AiVehicleDisposedEvent : VehicleDisposedEvent
	{
		public AiVehicleDisposedEvent(Vehicle vehicle) : base(vehicle)
		{
		}
	}
}
