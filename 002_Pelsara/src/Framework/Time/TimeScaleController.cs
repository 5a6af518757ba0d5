using Pelsara.Framework.Routines;
using UnityEngine;

namespace Pelsara.Framework.Time
{
	/// <summary>
	/// Owns UnityEngine.Time.timeScale. Lerps, curves and freeze frames run in real time, so they
	/// go on while the game time is slowed or stopped; a new change, a pause or a reset ends the
	/// one running.
	/// </summary>
	public class TimeScaleController : MonoBehaviour, ITimeScaleController
	{
		[SerializeField]
		private float normalTimeScale = 1f;

		/// <summary>
		/// Real seconds that a freeze frame holds the game still.
		/// </summary>
		[SerializeField]
		private float freezeFrameDuration = 0.1f;

		private Routine timeScaleRoutine;

		public event TimeScaleChangedDelegate OnTimeScaleChangedEvent;

		public float CurrentTimeScale
		{
			get { return UnityEngine.Time.timeScale; }
		}

		public float NormalTimeScale
		{
			get { return normalTimeScale; }
		}

		public float PreviousTimeScale { get; private set; } = 1f;

		public bool IsPaused { get; private set; }

		public void SetTimeScale(float newTimeScale)
		{
			StopTimeScaleRoutine();
			Apply(newTimeScale);
		}

		/// <summary>
		/// Stops the game time; pausing again while paused does nothing.
		/// </summary>
		public void PauseGame()
		{
			if (IsPaused)
			{
				return;
			}

			IsPaused = true;
			SetTimeScale(0f);
		}

		/// <summary>
		/// Returns to the scale in use before the pause; resuming when not paused does nothing.
		/// </summary>
		public void ResumeGame()
		{
			if (!IsPaused)
			{
				return;
			}

			IsPaused = false;
			SetTimeScale(PreviousTimeScale);
		}

		/// <summary>
		/// Back to the normal scale, ending a pause too.
		/// </summary>
		public void ResetTimeScale()
		{
			IsPaused = false;
			SetTimeScale(normalTimeScale);
		}

		/// <summary>
		/// Holds the game still for a moment, then returns to the scale it had.
		/// </summary>
		public void FreezeFrame()
		{
			float scale = CurrentTimeScale;
			SetTimeScale(0f);
			timeScaleRoutine = Routine.WaitForSeconds(freezeFrameDuration, true, () => Apply(scale));
		}

		public void LerpTimeScale(float from, float to, float lerpDuration)
		{
			SetTimeScale(from);
			timeScaleRoutine = Routine.UpdateSeconds(lerpDuration, true, UpdateType.Normal,
				timer => Apply(Mathf.Lerp(from, to, timer.NormalizedTime)), null);
		}

		public void LerpCurrentTimeScaleTo(float to, float lerpDuration)
		{
			LerpTimeScale(CurrentTimeScale, to, lerpDuration);
		}

		/// <summary>
		/// Follows the curve from its first key's time to its last key's, in real seconds.
		/// </summary>
		public void AnimateTimeScale(AnimationCurve animation)
		{
			Keyframe[] keys = animation.keys;
			if (keys.Length == 0)
			{
				return;
			}

			float start = keys[0].time;
			SetTimeScale(animation.Evaluate(start));
			timeScaleRoutine = Routine.UpdateSeconds(keys[keys.Length - 1].time - start, true, UpdateType.Normal,
				timer => Apply(animation.Evaluate(start + timer.CurrentTime)), null);
		}

		private void OnDestroy()
		{
			StopTimeScaleRoutine();
		}

		private void StopTimeScaleRoutine()
		{
			if (timeScaleRoutine != null)
			{
				timeScaleRoutine.Stop();
				timeScaleRoutine = null;
			}
		}

		private void Apply(float timeScale)
		{
			if (timeScale == UnityEngine.Time.timeScale)
			{
				return;
			}

			PreviousTimeScale = UnityEngine.Time.timeScale;
			UnityEngine.Time.timeScale = timeScale;
			if (OnTimeScaleChangedEvent != null)
			{
				OnTimeScaleChangedEvent(this, timeScale);
			}
		}
	}
}
