/*
 * Generic finite state machine that builds one shared instance of every state and transition type
 * it finds by reflection in its own assembly, then routes per-frame calls to the current state. A
 * subclass constructor declares edges with CreateTransition and picks a start with
 * SetInitialState. Start must run before DoTransition or Stop. Edges are keyed by state and
 * transition instances, so each type acts as a singleton, and GetState and GetTransition return
 * the same objects that the edge table uses.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;

namespace Pelsara.LaneRacers.StateMachine
{
	public abstract class StateMachine<TState, TTransition> where TState:State, new()
		where TTransition:Transition,new()
	{
		public delegate void TransitionDelegate(TTransition transition, TState oldState, TState newState);

		public event TransitionDelegate OnTransitionEvent;
		public event Action OnStartEvent;
		public event Action OnStopEvent;

		private const string INVALID_TRANSITION = "Cannot do transition '{0}' from current state '{1}'";

		/// <summary>
		/// One instance per concrete type. GetState and GetTransition index by exact typeof(T), so
		/// an unregistered type throws KeyNotFoundException.
		/// </summary>
		private Dictionary<Type, TState> stateObjects = new Dictionary<System.Type, TState>();
		private Dictionary<Type, TTransition> transitionObjects = new Dictionary<System.Type, TTransition>();
		/// <summary>
		/// Edge table: a source state instance maps to a map from transition instance to target
		/// state.
		/// </summary>
		private Dictionary<TState, Dictionary<TTransition, TState>> transitions;

		private TState currentState;
		private TState previousState;
		private TState initialState;

		public TState CurrentState
		{
			get
			{
				return this.currentState;
			}
		}

		/// <summary>
		/// States and transitions exist before this constructor returns, so derived constructors
		/// can call CreateTransition and SetInitialState.
		/// </summary>
		public StateMachine()
		{
			this.CreateStates();

			this.CreateTransitions();

			this.transitions = new Dictionary<TState, Dictionary<TTransition, TState>>();
		}

		/// <summary>
		/// Called from the base constructor for each new state, before any derived constructor body
		/// has run, so overrides cannot rely on fields that a derived constructor sets.
		/// </summary>
		protected virtual void ProcesNewState(TState state)
		{

		}

		private void CreateStates()
		{
			var assembly = Assembly.GetAssembly(typeof(StateMachine<TState, TTransition>));
			var types = assembly.GetTypes();
			for (int i = 0; i < types.Length; i++)
			{
				// Every type assignable to TState is instantiated, TState itself included when it
				// is in this assembly. CreateTransitions instead skips its base type.
				if (typeof(TState).IsAssignableFrom(types[i]))
				{
					var instance = Activator.CreateInstance(types[i]);
					var state = instance as TState;
					this.ProcesNewState(state);
					this.stateObjects.Add(types[i], state);
				}
			}
		}

		private void CreateTransitions()
		{
			var assembly = Assembly.GetAssembly(typeof(StateMachine<TState, TTransition>));
			var types = assembly.GetTypes();
			for (int i = 0; i < types.Length; i++)
			{
				if (typeof(TTransition).IsAssignableFrom(types[i])
					&& typeof(TTransition) != types[i])
				{
					var instance = Activator.CreateInstance(types[i]);
					var transition = instance as TTransition;
					this.transitionObjects.Add(types[i], transition);
				}
			}
		}

		protected void SetInitialState<T>() where T : TState
		{
			this.initialState = this.GetState<T>();
		}

		public void Start()
		{
			// Requires SetInitialState. previousState starts out equal to the initial state.
			this.previousState = this.initialState;
			this.currentState = this.initialState;
			this.currentState.Enter();
			this.currentState.IsCurrentState = true;

			if(this.OnStartEvent != null)
			this.OnStartEvent();
		}

		public void FixedUpdate()
		{
			// There is no current state before Start or after Stop, so per-frame calls are ignored
			// then.
			if (this.currentState == null)
			{
				return;
			}
			this.currentState.FixedUpdate();
		}

		public void Update()
		{
			if (this.currentState == null)
			{
				return;
			}
			this.currentState.Update();
		}

		public void LateUpdate()
		{
			if (this.currentState == null)
			{
				return;
			}
			this.currentState.LateUpdate();
		}

		public void Stop()
		{
			// Assumes Start has run. The state is exited and cleared, so later frame calls do
			// nothing.
			this.currentState.Exit();
			this.currentState.IsCurrentState = false;
			this.currentState = null;
			this.previousState = null;
		 
			if (this.OnStopEvent != null)
			this.OnStopEvent();
			
		}

		public T GetState<T>() where T : TState
		{
			return this.stateObjects[typeof(T)] as T;
		}

		public T GetTransition<T>() where T : TTransition
		{
			return this.transitionObjects[typeof(T)] as T;
		}

		protected void CreateTransition<T, U, V>()
			where T : TState
			where U : TTransition
			where V : TState
		{
			var fromState = this.GetState<T>();
			var transition = this.GetTransition<U>();
			var toState = this.GetState<V>();

			if (!this.transitions.ContainsKey(fromState))
			{
				this.transitions.Add(fromState, new Dictionary<TTransition, TState>());
			}

			var fromStateType = typeof(T);

			// Edges are shared along the state type hierarchy. Registered states whose type is T
			// or derives from T gain this edge, and when an existing key is a base type of T, its
			// edges are copied into T's map. In TrackFollowerStateMachine, MoveLeftState and
			// MoveRightState derive from MoveForwardState and are registered first, so the later
			// MoveForwardState edges for MoveLeftTransition and MoveRightTransition also land on
			// both switch states.
			foreach(var item in transitions)
			{
				var fromKey = item.Key;
				var fromStateKeyType = fromKey.GetType();
				if (fromStateType.IsAssignableFrom(fromStateKeyType))
				{
					// Dictionary.Add throws if this transition is already mapped for that state,
					// for example when the same edge is declared twice.
					item.Value.Add(transition, toState);
				}else if (fromStateKeyType.IsAssignableFrom(fromStateType))
				{
					var oldDictionary = this.transitions[fromState];
					foreach(var newItem in item.Value)
					{
						oldDictionary[newItem.Key] = newItem.Value;
					}
				}
			}		
		}


		public virtual void DoTransition<T>() where T : TTransition
		{
			var transition = this.GetTransition<T>();
			// Throws if the current state has no outgoing edges at all, or if Start has not run.
			var toState = this.transitions[this.currentState];

			if (!toState.ContainsKey(transition))
			{
				throw new System.InvalidOperationException(string.Format(INVALID_TRANSITION, typeof(T).Name, this.currentState));
			}

			// The order is: exit the old state, fire the transition start, swap, raise
			// OnTransitionEvent, fire the transition end, then enter the new state. A DoTransition
			// called from inside Enter finishes before this one resumes, and the flags below still
			// come out right because currentState then holds the inner target.
			this.currentState.Exit();
			var oldState = this.currentState;
			this.previousState = oldState;
			transition.FireInOldState();
			this.currentState = toState[transition];

			this.DispatchOnTransitionEvent(transition, previousState, currentState);

			transition.FireInNewState();
			this.currentState.Enter();
			oldState.IsCurrentState = false;
			this.currentState.IsCurrentState = true;
		}

		private void DispatchOnTransitionEvent(TTransition transition, TState oldState, TState newState)
		{
			if(this.OnTransitionEvent != null)
			this.OnTransitionEvent(transition, oldState, newState);
		}

	}


}
