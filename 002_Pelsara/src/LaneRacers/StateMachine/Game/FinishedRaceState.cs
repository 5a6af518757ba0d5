/*
 * Handles the end of a race after the finish cinematic. On a first run it goes straight to reset
 * through EndRaceTransition. Otherwise it updates competition results, opens the podium window and
 * plays the podium cinematic, then stays in this state until another caller transitions out.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Cinematics;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.PlayerSaveData;

namespace Pelsara.LaneRacers.StateMachine.Game
{
    public class FinishedRaceState : GameState
    {
        // Fields ----------------------------------------------------------------

        [Inject]
        private CinematicController cinematicController;

        [Inject]
        private CompetitionService competitionService;

        // State API -------------------------------------------------------------

        protected override void EnterState()
        {
	        if (PlayerDataService.PlayerData.IsFirstRun)
	        {
		        ExecuteFirstRun();
	        }
	        else
	        {
		        ExecuteRegularRun();
			}
        }

        private void ExecuteFirstRun()
        {
			StateMachine.DoTransition<EndRaceTransition>();
		}

        private void ExecuteRegularRun()
        {
			competitionService.UpdateResults();
			WindowService.Open(WindowID.PodiumSequenceWindow, false);
			cinematicController.PlayCinematic(CinematicType.PodiumCinematic, null);
		}

        /// <summary>
        /// The podium window is closed on exit even on the first-run path, where it was not opened.
        /// </summary>
        protected override void ExitState()
        {
	        WindowService.Close(WindowID.PodiumSequenceWindow, false);
        }
    }
}
