/*
 * Message pairing two vehicles, the one in front and the one behind, assigned in that constructor
 * order.
 */
using Pelsara.LaneRacers.Gameplay;

namespace Pelsara.LaneRacers.Events
{
    public class VehicleBumpEvent
    {
        public Vehicle VehicleInFront;
        public Vehicle VehicleInBack;

        public VehicleBumpEvent(Vehicle vehicleInFront, Vehicle vehicleInBack)
        {
            VehicleInFront = vehicleInFront;
            VehicleInBack = vehicleInBack;
        }
    }
}
