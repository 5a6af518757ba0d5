/*
 * Receives obstacle hits with their collision type and a TrackPositionController.
 */
namespace Pelsara.LaneRacers.Gameplay
{
	public interface IObstacleHitReceiver
	{
		void Hit(ObstacleCollisionType hitType, TrackPositionController trackPositionController);
	}
}
