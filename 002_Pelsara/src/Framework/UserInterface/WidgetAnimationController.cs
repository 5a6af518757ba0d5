using System;
using Pelsara.Framework.Routines;
using Pelsara.Framework.Utilities;
using UnityEngine;

namespace Pelsara.Framework.UserInterface
{
	/// <summary>
	/// Animates a window in and out: fades it through its CanvasGroup and scales it up from
	/// hiddenScale. Window plays it after showing itself and before hiding itself. It runs on
	/// unscaled time, so windows still animate while the game is paused.
	/// </summary>
	public class WidgetAnimationController : MonoBehaviour
	{
		#region Editor Variables

		/// <summary> If true the window's show and hide callbacks wait for the animation to end </summary>
		[SerializeField]
		private bool waitForCompletion = true;

		[SerializeField]
		private float showDuration = 0.25f;

		[SerializeField]
		private Ease showEase = Ease.OutQuad;

		[SerializeField]
		private float hideDuration = 0.2f;

		[SerializeField]
		private Ease hideEase = Ease.InQuad;

		[SerializeField]
		private bool fade = true;

		/// <summary> Scale relative to the shown scale while hidden; 1 animates no scale </summary>
		[SerializeField]
		private float hiddenScale = 1f;

		#endregion Editor Variables

		/// <summary> 0 when hidden, 1 when shown </summary>
		private float visibility = 1f;
		private Vector3 shownScale;
		private CanvasGroup canvasGroup;
		private bool initialized;
		private Routine routine;

		public bool WaitForCompletion
		{
			get { return waitForCompletion; }
		}

		public void Show(Action callback)
		{
			Animate(1f, showDuration, showEase, callback);
		}

		/// <summary>
		/// With instant the hidden state is set at once and the callback runs before returning.
		/// </summary>
		public void Hide(bool instant, Action callback = null)
		{
			Animate(0f, instant ? 0f : hideDuration, hideEase, callback);
		}

		private void Animate(float target, float duration, Ease ease, Action callback)
		{
			// A new animation takes over from where a running one has got to.
			if (routine != null)
			{
				routine.Stop();
				routine = null;
			}

			if (duration <= 0f)
			{
				Apply(target);

				if (callback != null)
				{
					callback();
				}

				return;
			}

			float from = visibility;

			routine = Routine.UpdateSeconds(duration, true, UpdateType.Normal, timer =>
			{
				Apply(Mathf.Lerp(from, target, EaseUtil.Evaluate(ease, timer.NormalizedTime)));
			}, callback);
		}

		private void Apply(float value)
		{
			// The scale the window has before its first animation counts as its shown scale.
			if (!initialized)
			{
				initialized = true;
				shownScale = transform.localScale;

				if (fade)
				{
					canvasGroup = gameObject.GetOrAddComponent<CanvasGroup>();
				}
			}

			visibility = value;

			if (canvasGroup != null)
			{
				canvasGroup.alpha = value;
			}

			transform.localScale = shownScale * Mathf.LerpUnclamped(hiddenScale, 1f, value);
		}

		protected virtual void OnDestroy()
		{
			if (routine != null)
			{
				routine.Stop();
			}
		}
	}
}
