/*
 * A race behaviour that is set up with its Vehicle.
 */
namespace Pelsara.LaneRacers.Gameplay
{
	public interface IVehicleBehaviour : IRaceBehaviour
	{
		void Setup(Vehicle vehicle);
	}
}
