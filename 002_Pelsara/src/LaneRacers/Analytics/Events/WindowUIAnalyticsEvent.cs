/*
 * Submits this reporter's event when its window is shown or when it is hidden, whichever the
 * serialized submitWhen selects; the other callback does nothing.
 */
using Pelsara.Framework.UserInterface;
using UnityEngine;

namespace Pelsara.LaneRacers.Analytics.Events
{
	public class WindowUIAnalyticsEvent : BaseUIEventReporter, IOnWindowShown, IOnWindowHidden
	{
		[SerializeField] private WindowState submitWhen;

		void IOnWindowShown.OnWindowShown()
		{
			if( submitWhen == WindowState.Shown )
			{
				Submit();
			}
		}

		void IOnWindowHidden.OnWindowHidden()
		{
			if( submitWhen == WindowState.Hidden )
			{
				Submit();
			}
		}
	}
}
