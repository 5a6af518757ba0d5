/*
 * Camera move contract: duration, curve and a completion wait flag, with updates driven by a
 * progression value.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Camera
{
	public interface ICameraMovement
	{
		float Duration { get; }
		
		AnimationCurve AnimationCurve { get; }
		
		bool WaitForCompletion { get; }
		
		void Update(float progression);
	}
}
