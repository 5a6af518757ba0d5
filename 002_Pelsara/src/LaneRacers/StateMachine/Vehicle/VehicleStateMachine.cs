/*
 * Sets up the per-vehicle state machine: a fixed table of typed transitions between racing,
 * lane-switch, jump, crash, explode and finish states, driven by race lifecycle callbacks.
 * ProcesNewState links each state it receives back to the machine, and states reach their vehicle
 * through that link. OnRaceStart starts the machine and leaves IdleState for forward movement;
 * OnReset stops it; update calls are forwarded.
 */
using DG.Tweening;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Camera;
using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine;

namespace Pelsara.LaneRacers.StateMachine.Vehicle
{
	/// <summary>
	/// Shared base for vehicle states; Vehicle reads through VehicleStateMachine, so it is usable
	/// only after ProcesNewState has set that property.
	/// </summary>
	public class VehicleState : State
	{
		public VehicleStateMachine VehicleStateMachine { get; set; }
		public Gameplay.Vehicle Vehicle => VehicleStateMachine.Vehicle;

		[Inject]
		protected CameraController CameraController;

		public VehicleState()
		{
			ServiceInjector.InjectInto(this);
		}
	}

	/// <summary>
	/// This state machine is responsible for replicating the different states a vehicle can be in.
	/// </summary>
	public class VehicleStateMachine : StateMachine<VehicleState, VehicleTransition>, Gameplay.IRaceBehaviour
	{
		/// <summary>
		/// The vehicle this state machine belongs to.
		/// </summary>
		public Gameplay.Vehicle Vehicle => vehicle;

		Gameplay.Vehicle vehicle;

		public VehicleStateMachine(Gameplay.Vehicle vehicle)
		{
			// Stored before the table and initial state are built, since states reach the vehicle
			// through this machine.
			this.vehicle = vehicle;

			CreateTransitions();
			SetInitialState<IdleState>();
		}

		protected override void ProcesNewState(VehicleState state)
		{
			state.VehicleStateMachine = this;
		}

		/// <summary>
		/// Setup the available transitions.
		/// </summary>
		private void CreateTransitions()
		{
            CreateTransition<IdleState, StartRaceTransition, MoveForwardState>();

            // Finish line, crash and explode are registered from the VehicleState base type rather
            // than from one concrete state.
            CreateTransition<VehicleState, CrossedFinishLineTransition, CrossedFinishLineState>();
			CreateTransition<CrossedFinishLineState, EndRaceTransition, EndRaceState>();
            CreateTransition<RacingState, EndRaceTransition, EndRaceState>();

			// A lane switch always goes from MoveForwardState to a slide state and back, so
			// reversing mid-switch passes through MoveForwardState.
			CreateTransition<MoveForwardState, SwipeLeftTransition, MoveLeftState>();
			CreateTransition<MoveLeftState, SwitchedLeftTransition, MoveForwardState>();
			CreateTransition<MoveForwardState, SwipeRightTransition, MoveRightState>();
			CreateTransition<MoveRightState, SwitchedRightTransition, MoveForwardState>();

			// Jumps start from RacingState; tricks run from JumpState and either return to it or
			// crash, and JumpState and both trick states end in forward movement.
			CreateTransition<RacingState, StartJumpTransition, JumpStartState>();
			CreateTransition<JumpStartState, JumpStartedTransition, JumpState>();
            CreateTransition<JumpState, StartRightTrickTransition, JumpTrickRightState>();
            CreateTransition<JumpState, StartLeftTrickTransition, JumpTrickLeftState>();

            CreateTransition<JumpTrickRightState, TrickSuccesTransition, JumpState>();
            CreateTransition<JumpTrickLeftState, TrickSuccesTransition, JumpState>();
            CreateTransition<JumpTrickRightState, TrickFailTransition, CrashState>();
            CreateTransition<JumpTrickLeftState, TrickFailTransition, CrashState>();

            CreateTransition<JumpState, EndJumpTransition, MoveForwardState>();
            CreateTransition<JumpTrickRightState, EndJumpTransition, MoveForwardState>();
            CreateTransition<JumpTrickLeftState, EndJumpTransition, MoveForwardState>();

            CreateTransition<VehicleState, CrashTransition, CrashState>();
			CreateTransition<CrashState, EndRaceTransition, EndRaceState>();
			// Crashes and explosions either end the race or recover into forward movement.
			CreateTransition<CrashState, RecoverTransition, MoveForwardState>();

            CreateTransition<VehicleState, ExplodeTransition, ExplodeState>();
			CreateTransition<ExplodeState, EndRaceTransition, EndRaceState>();
			CreateTransition<ExplodeState, RecoverTransition, MoveForwardState>();
		}

		public void OnRaceStart()
		{
			Start();

			DoTransition<StartRaceTransition>();
        }

        public void OnRaceFinished()
        {

        }

        public void OnRaceQuit()
        {

        }

        public void OnReset()
        {
            Stop();
        }

        public void OnUpdate()
		{
			Update();
		}

		public void OnFixedUpdate()
		{
			FixedUpdate();
		}
	}
}
