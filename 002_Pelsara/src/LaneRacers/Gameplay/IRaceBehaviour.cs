/*
 * Race lifecycle and per-frame update hooks for race participants.
 */
namespace Pelsara.LaneRacers.Gameplay
{
	public interface IRaceBehaviour
	{
		void OnRaceStart();
		void OnRaceFinished();
		void OnRaceQuit();
		void OnReset();

		void OnUpdate();
		void OnFixedUpdate();
	}
}
