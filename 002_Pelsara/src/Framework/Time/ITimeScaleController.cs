/*
 * Contract for controlling game time scale. It can set, pause, resume, reset, freeze a frame,
 * lerp, or animate the scale by a curve. It exposes the current, normal and previous scales and
 * raises an event on change.
 */
using UnityEngine;

namespace Pelsara.Framework.Time
{
	public interface ITimeScaleController
	{
		event TimeScaleChangedDelegate OnTimeScaleChangedEvent;

		float CurrentTimeScale { get; }

		float NormalTimeScale { get; }

		float PreviousTimeScale { get; }

		bool IsPaused { get; }

		void SetTimeScale(float newTimeScale);

		void PauseGame();

		void ResumeGame();

		void ResetTimeScale();

		void FreezeFrame();

		void LerpTimeScale(float from, float to, float lerpDuration);

		void LerpCurrentTimeScaleTo(float to, float lerpDuration);

		void AnimateTimeScale(AnimationCurve animation);
	}

	/// <summary>
	/// Handlers receive the controller that raised the change and a time scale value.
	/// </summary>
	public delegate void TimeScaleChangedDelegate(ITimeScaleController timeScaleController, float timeScale);
}
