/*
 * Contract for a typed event bus: dispatch, listen by payload type, and release one type or all
 * types for a listener.
 */
using System;

namespace Pelsara.LaneRacers.EventTracking
{
	public interface IEventTracker
	{
		string Name { get; set; }

		void Dispatch<T>(object sender, T data);

		void Listen<T>(Action<T> handler);

		void Release<T>(object listener);

		void ReleaseAll(object listener);
	}
}
