/*
 * Transition whose two events bracket a state swap. StateMachine.DoTransition calls FireInOldState
 * after exiting the old state and FireInNewState before entering the new one. Instances are
 * shared, so handlers fire on every use of that transition.
 */
namespace Pelsara.LaneRacers.StateMachine
{
	public class Transition
	{
		public delegate void VoidDelegate();

		public event VoidDelegate OnStartTransitionEvent;

		public event VoidDelegate OnEndTransitionEvent;

		public void FireInOldState()
		{
			this.DispatchOnFireInOldStateEvent();
		}

		protected void DispatchOnFireInOldStateEvent()
		{
			if(this.OnStartTransitionEvent !=null)
				this.OnStartTransitionEvent();
		}

		public void FireInNewState()
		{
			this.DispatchOnFireInNewStateEvent();
		}

		protected void DispatchOnFireInNewStateEvent()
		{
			if(this.OnEndTransitionEvent !=null)
				this.OnEndTransitionEvent();
		}
	}
}
