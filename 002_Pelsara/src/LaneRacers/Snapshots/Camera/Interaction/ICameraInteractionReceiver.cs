/*
 * Receives camera updates, movement speed changes and manual movement stops.
 */
namespace Pelsara.LaneRacers.Snapshots.Camera.Interaction
{
	public interface ICameraInteractionReceiver
	{
		void UpdateCamera();
		void SetMovementSpeed(float movementSpeed);
		void StopManualMovement();
	}
}
