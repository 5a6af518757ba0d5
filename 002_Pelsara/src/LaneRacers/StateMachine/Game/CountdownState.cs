/*
 * Runs the pre-race countdown. On entry it opens the HUD, starts the start-race cinematic and sets
 * each vehicle's character animation, then waits a fixed delay before moving to play. When the
 * wait ends it also sets the player's movement speed. Leaving the state stops any pending wait and
 * the cinematic.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Routines;
using Pelsara.LaneRacers.Audio;
using Pelsara.LaneRacers.Cinematics;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Stats;
using Pelsara.Framework.UserInterface;

namespace Pelsara.LaneRacers.StateMachine.Game
{
	public class CountdownState : GameState
	{
		public const float NEW_COUNTDOWN_DURATION = 2.33f;
		public const float VEHICLE_START_SPEED = 15f;
		// Fields ----------------------------------------------------------------
		[Inject]
		private RaceController raceController;

		[Inject]
		private IEventTracker dispatcher;

		[Inject]
		private CinematicController cinematicController;

		[Inject]
		private MusicController musicController;

		private Routine countDownRoutine;

		protected override void EnterState()
		{

			WindowService.Open(WindowID.HudWindow, false);
			cinematicController.PlayCinematic(CinematicType.StartRaceCinematic, null);
			for (int i = 0; i < raceController.Vehicles.Count; i++)
			{
				Gameplay.Vehicle vehicle = raceController.Vehicles[i];
				if (vehicle.IsPlayer())
				{
					vehicle.Character.AnimationController.PlayJumpInCar();
				}
				else
				{
					vehicle.Character.AnimationController.PlayRacing();
				}

				vehicle.AnimationController.StopFrozenIdle();
			}

			base.EnterState();
			// The routine is kept so ExitState can stop it if the state is left before the 2.33
			// seconds pass.
			countDownRoutine = Routine.WaitForSeconds(NEW_COUNTDOWN_DURATION, OnCountdownDone);
		}

		private void OnCountdownDone()
		{
			StateMachine.DoTransition<PlayTransition>();
			// Only the player vehicle gets a speed here: its movement stat is set to 15 as the
			// race begins.
			BaseStat movementStat = raceController.PlayerVehicle.StatsContainer[StatsType.MovementSpeed];
			movementStat.SetCurrentValue(VEHICLE_START_SPEED);
		}

		protected override void ExitState()
		{
			// The null check covers an exit where no countdown routine was started.
			if (countDownRoutine != null)
			{
				countDownRoutine.Stop();
			}
			countDownRoutine = null;

			cinematicController.StopCinematic();

			base.ExitState();
		}
	}
}
