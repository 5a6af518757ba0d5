/*
 * Handles the moment the player crosses the finish line. On entry each vehicle's own state machine
 * takes its crossed-finish-line transition, the result is recorded and the finish cinematic plays.
 * When the cinematic completes, each vehicle is sent its end-race transition and the game moves to
 * the finished-race state. First runs only advance tutorial progress, while later runs update win
 * streak, difficulty and completed race count.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Cinematics;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.StateMachine.Vehicle;
using Pelsara.LaneRacers.Tutorials;

namespace Pelsara.LaneRacers.StateMachine.Game
{
    public class PlayerCrossedFinishLineState : GameState
    {
        // Fields ----------------------------------------------------------------

        [Inject]
        private CinematicController cinematicController;

        [Inject]
        private RaceController raceController;

		[Inject]
		private BasePlayerDataService playerDataService;

		[Inject]
        private TutorialService tutorialService;

        // State API -------------------------------------------------------------

        protected override void EnterState()
        {
			for (int i = 0; i < raceController.Vehicles.Count; i++)
			{
				Gameplay.Vehicle vehicle = raceController.Vehicles[i];
				vehicle.StateMachine.DoTransition<CrossedFinishLineTransition>();
			}

	        if (playerDataService.PlayerData.IsFirstRun)
	        {
		        HandleTutorialState();
			}
	        else
	        {
				HandleRegularState();
			}

			cinematicController.PlayCinematic(CinematicType.FinishCinematic, OnFinishCinematicComplete);
        }

        // PlayerCrossedFinishLine ---------------------------------------------------

        private void HandleTutorialState()
        {
	        // At most one tutorial race is marked complete per finish: the first race if it is not
	        // done, otherwise the second. When both are done, nothing changes.
	        if (!tutorialService.DidCompleteTutorial(TutorialId.FirstRace))
	        {
		        tutorialService.CompleteTutorial(TutorialId.FirstRace);
	        }
	        else if (!tutorialService.DidCompleteTutorial(TutorialId.SecondRace))
	        {
		        tutorialService.CompleteTutorial(TutorialId.SecondRace);
	        }
        }

        private void HandleRegularState()
        {
	        // A finish position of 1 or lower counts as a win. For example, finishing 1st raises
	        // WinStreak and Difficulty by one, while finishing 3rd sets WinStreak to 0 and lowers
	        // Difficulty by one.
	        if (raceController.PlayerVehicle.RaceController.FinishPosition <= 1)
	        {
		        playerDataService.PlayerData.WinStreak++;
		        playerDataService.PlayerData.Difficulty++;
	        }
	        else
	        {
		        playerDataService.PlayerData.WinStreak = 0;
		        playerDataService.PlayerData.Difficulty--;
	        }

	        playerDataService.PlayerData.CompletedRaces++;
        }

        private void OnFinishCinematicComplete()
        {
			for (int i = 0; i < raceController.Vehicles.Count; i++)
			{
				Gameplay.Vehicle vehicle = raceController.Vehicles[i];
				vehicle.StateMachine.DoTransition<Vehicle.EndRaceTransition>();
			}
			StateMachine.DoTransition<FinishedRaceTransition>();
		}
    }
}
