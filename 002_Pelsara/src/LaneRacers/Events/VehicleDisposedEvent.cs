/*
 * Message holding a disposed Vehicle; the read-only field is set once and is shared by subclasses.
 */
using Pelsara.LaneRacers.Gameplay;

namespace Pelsara.LaneRacers.Events
{
    public class VehicleDisposedEvent
    {
        public readonly Vehicle vehicle;

        public VehicleDisposedEvent(Vehicle vehicle)
        {
            this.vehicle = vehicle;
        }
    }
}
