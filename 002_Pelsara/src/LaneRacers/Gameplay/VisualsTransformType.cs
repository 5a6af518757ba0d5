/*
 * Named transforms on the vehicle visuals: four wheels, driver, steering wheel, exhaust and more.
 */
namespace Pelsara.LaneRacers.Gameplay
{
	public enum VisualsTransformType
	{
		WheelFR,
		WheelFL,
		WheelBL,
		WheelBR,
		Driver,
		SteeringWheel,
		Exhaust,
		OutOfCar,
		AttachBullCharge
	}
}
