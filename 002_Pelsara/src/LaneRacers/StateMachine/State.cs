/*
 * Base state with lifecycle hooks for enter, update, fixed update, late update and exit. Each
 * public call first raises its matching event for outside listeners and then runs the overridable
 * hook. Subscribers therefore see the event before the subclass reacts.
 */
namespace Pelsara.LaneRacers.StateMachine
{
	public class State
	{
		public delegate void VoidDelegate();
		/// <summary>
		/// Only code in the same assembly can set this flag.
		/// </summary>
		public bool IsCurrentState { get; internal set; }
		
		public event VoidDelegate OnEnterEvent;
		public event VoidDelegate OnUpdateEvent;
		public event VoidDelegate OnFixedUpdateEvent;
		public event VoidDelegate OnLateUpdateEvent;
		public event VoidDelegate OnExitEvent;

		public void Enter()
		{
			DispatchOnEnterEvent();
			EnterState();
		}

		protected virtual void EnterState() { }

		public void Update()
		{
			DispatchOnUpdateEvent();
			UpdateState();
		}

		protected virtual void UpdateState() { }

		public void LateUpdate()
		{
			DispatchOnLateUpdateEvent();
			LateUpdateState();
		}

		protected virtual void LateUpdateState() { }

		public void FixedUpdate()
		{
			DispatchOnFixedUpdateEvent();
			FixedUpdateState();
		}

		protected virtual void FixedUpdateState() { }

		public void Exit()
		{
			DispatchOnExitEvent();
			ExitState();
		}

		protected virtual void ExitState() { }
		
		/// <summary>
		/// Each dispatch method checks for null, so raising an event with no subscriber does
		/// nothing.
		/// </summary>
		private void DispatchOnEnterEvent()
		{
			if (OnEnterEvent != null) OnEnterEvent();
		}
		
		private void DispatchOnUpdateEvent()
		{
			if (OnUpdateEvent != null) OnUpdateEvent();
		}
		
		private void DispatchOnFixedUpdateEvent()
		{
			if (OnFixedUpdateEvent != null) OnFixedUpdateEvent();
		}
		
		private void DispatchOnLateUpdateEvent()
		{
			if (OnLateUpdateEvent != null) OnLateUpdateEvent();
		}
		
		private void DispatchOnExitEvent()
		{
			if (OnExitEvent != null) OnExitEvent();
		}
	}
}
