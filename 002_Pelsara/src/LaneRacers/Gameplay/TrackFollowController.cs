/*
 * Wires a vehicle's track controllers together and passes game state transitions and Unity update
 * calls on to every IRaceBehaviour found under the object. Awake injects services, caches the
 * controllers, sets up the height and rotation controllers and subscribes to the start, play,
 * finish, quit and reset transitions; OnDestroy releases these subscriptions. The behaviours are
 * collected in Start, so any transition fired before then reaches none of them. The virtual hooks
 * let subclasses change the setup or add their own reactions.
 */
using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine;
using Pelsara.LaneRacers.StateMachine.Game;
using System.Collections.Generic;

namespace Pelsara.LaneRacers.Gameplay
{
	[RequireComponent(typeof(TrackRotationController))]
	[RequireComponent(typeof(TrackJumpController))]
	[RequireComponent(typeof(TrackPositionController))]
	public class TrackFollowController : MonoBehaviour
	{
		[Inject]
		protected GameStateMachine gameStateMachine;

		public TrackJumpController JumpController { get; private set; }

		public TrackHeightController HeightController { get; private set; }

		public TrackRotationController RotationController { get; private set; }

		public TrackPositionController PositionController { get; private set; }

		/// <summary>
		/// Filled once in Start, including behaviours on inactive children, and not refreshed after
		/// that.
		/// </summary>
		private List<IRaceBehaviour> raceBehaviours = new List<IRaceBehaviour>();

		protected void Awake()
		{
			Initialize();
		}

		private void Start()
		{
			raceBehaviours.AddRange(GetComponentsInChildren<IRaceBehaviour>(true));
		}

		protected virtual void Initialize()
		{
			// Injection comes first because SetupGameplayStateEvents reads the injected state
			// machine.
			ServiceInjector.InjectInto(this);

			JumpController = GetComponent<TrackJumpController>();
			RotationController = GetComponent<TrackRotationController>();
			PositionController = GetComponent<TrackPositionController>();
			// TrackHeightController is not a required component, so the object must carry one or
			// the Setup call below fails.
			HeightController = GetComponent<TrackHeightController>();

			HeightController.Setup(this);
			RotationController.Setup(this);

			SetupGameplayStateEvents();
		}

		protected virtual void SetupGameplayStateEvents()
		{
			var startRacetransition = gameStateMachine.GetTransition<StartRaceTransition>();
			startRacetransition.OnStartTransitionEvent += OnCountdownStart;
			var playRaceTransition = gameStateMachine.GetTransition<PlayTransition>();
			playRaceTransition.OnStartTransitionEvent += OnRaceStart;
			var stateFinishTransition = gameStateMachine.GetTransition<FinishedRaceTransition>();
			stateFinishTransition.OnStartTransitionEvent += OnRaceFinished;
			var quitTransition = gameStateMachine.GetTransition<QuitRaceTransition>();
			quitTransition.OnStartTransitionEvent += OnRaceQuit;
			var resetTransition = gameStateMachine.GetTransition<ResetTransition>();
			resetTransition.OnStartTransitionEvent += OnReset;
		}

		/// <summary>
		/// Empty by default; subclasses can override it to react to the countdown.
		/// </summary>
		protected virtual void OnCountdownStart()
		{
		}

		protected virtual void OnRaceStart()
		{
			for(int i = 0; i < raceBehaviours.Count; i++)
			{
				raceBehaviours[i].OnRaceStart();
			}
		}

		protected virtual void OnRaceFinished()
		{
			for(int i = 0; i < raceBehaviours.Count; i++)
			{
				raceBehaviours[i].OnRaceFinished();
			}
		}

		protected virtual void OnRaceQuit()
		{
			for(int i = 0; i < raceBehaviours.Count; i++)
			{
				raceBehaviours[i].OnRaceQuit();
			}
		}

		protected virtual void OnReset()
		{
			for(int i = 0; i < raceBehaviours.Count; i++)
			{
				raceBehaviours[i].OnReset();
			}
		}

		protected virtual void Update()
		{
			// Behaviours are ticked in the order GetComponentsInChildren returned them.
			for(int i = 0; i < raceBehaviours.Count; i++)
			{
				raceBehaviours[i].OnUpdate();
			}
		}

		protected virtual void FixedUpdate()
		{
			for(int i = 0; i < raceBehaviours.Count; i++)
			{
				raceBehaviours[i].OnFixedUpdate();
			}
		}

		protected virtual void OnDestroy()
		{
			ReleaseGameplayStateEvents();
		}

		protected virtual void ReleaseGameplayStateEvents()
		{
			// Skips the release when injection never set the state machine.
			if(gameStateMachine == null)
			{
				return;
			}

			var startRacetransition = gameStateMachine.GetTransition<StartRaceTransition>();
			startRacetransition.OnStartTransitionEvent -= OnCountdownStart;
			var playRaceTransition = gameStateMachine.GetTransition<PlayTransition>();
			playRaceTransition.OnStartTransitionEvent -= OnRaceStart;
			var stateFinishTransition = gameStateMachine.GetTransition<FinishedRaceTransition>();
			stateFinishTransition.OnStartTransitionEvent -= OnRaceFinished;
			var quitTransition = gameStateMachine.GetTransition<QuitRaceTransition>();
			quitTransition.OnStartTransitionEvent -= OnRaceQuit;
			var resetTransition = gameStateMachine.GetTransition<ResetTransition>();
			resetTransition.OnStartTransitionEvent -= OnReset;
		}

		/// <summary>
		/// Returns the root transform that represents the "visuals" of this object, You should parent your visual game objects to
		/// this transform.
		/// </summary>
		public Transform GetVisualsParent()
		{
			return RotationController.GetRotationLayer();
		}
	}
}
