/*
 * Declares the game flow as a table of transitions. Startup leads to the menu, and the menu leads
 * through the countdown to play and then the finish line. A finished race goes either to reset or
 * through rewards to reset. Quitting from play also resets, and reset returns to the menu. Each
 * new state is handed this machine so it can request its own transitions.
 */
namespace Pelsara.LaneRacers.StateMachine.Game
{
    public class GameStateMachine : StateMachine<GameState, GameTransition>
    {
        public GameStateMachine()
        {
            CreateTransition<StartUpState, InitializeTransition, MenuState>();

            CreateTransition<MenuState, StartRaceTransition, CountdownState>();
            CreateTransition<CountdownState, PlayTransition, PlayState>();

            CreateTransition<PlayState, PlayerCrossedFinishLineTransition, PlayerCrossedFinishLineState>();
            CreateTransition<PlayerCrossedFinishLineState, FinishedRaceTransition, FinishedRaceState>();
            CreateTransition<FinishedRaceState, EndRaceTransition, ResetState>();
            CreateTransition<FinishedRaceState, PostRaceToRewardsTransition, PostRaceRewardsState>();
            CreateTransition<PostRaceRewardsState, PostRaceRewardsCompleteTransition, ResetState>();

            CreateTransition<PlayState, QuitRaceTransition, ResetState>();
            CreateTransition<ResetState, ResetTransition, MenuState>();

            SetInitialState<StartUpState>();
        }

        protected override void ProcesNewState(GameState state)
        {
            base.ProcesNewState(state);

            state.StateMachine = this;
        }
    }
}
