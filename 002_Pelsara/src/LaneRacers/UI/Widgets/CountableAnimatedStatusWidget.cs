/*
 * Status widget that counts an integer up or down to each new value and pops the text, optionally
 * holding the change until its window shows.
 */
using DG.Tweening;
using Pelsara.Framework.UserInterface;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Widgets
{
	public abstract class CountableAnimatedStatusWidget : StatusWidget, IOnWindowShow
	{
		[SerializeField] private bool waitToAnimateWhenVisible;
		protected int animatedValue;
		[SerializeField] private Ease scaleYEasy = Ease.OutBounce;
		[SerializeField] private float scaleYDuration = 0.5f;
		private Tweener animatingTween;
		/// <summary>
		/// Holds only the latest deferred target; earlier deferred values are overwritten.
		/// </summary>
		private int? valueWhenVisible;

		protected virtual void SetValue (int targetValue)
		{
			if (waitToAnimateWhenVisible)
			{
				valueWhenVisible = targetValue;
			}
			else
			{
				if (animatingTween != null)
				{
					// Killing without completing leaves animatedValue at its in-between number, so
					// the next count starts from what is on screen.
					animatingTween.Kill(false);
				}

				animatingTween = DOTween.To(() => animatedValue, x => animatedValue = x, targetValue, 0.5f)
					.OnUpdate(UpdateDisplay);

				UpdateView();
			}
		}

		protected virtual void UpdateDisplay()
		{
			statusText.text = animatedValue.ToString();
		}

		/// <summary>
		/// Replaces the base update: only the scale pop plays here, and the text is written by
		/// UpdateDisplay on each tween step.
		/// </summary>
		protected override void UpdateView ()
		{
			statusText.transform.localScale = new Vector3(1, 0, 1);
			statusText.transform.DOScaleY(1, scaleYDuration).SetEase(scaleYEasy);
		}

		void IOnWindowShow.OnWindowShow()
		{
			if (waitToAnimateWhenVisible && valueWhenVisible.HasValue)
			{
				// Replays the deferred target with the flag cleared so the animation runs, then
				// restores the flag.
				waitToAnimateWhenVisible = false;
				SetValue(valueWhenVisible.Value);
				waitToAnimateWhenVisible = true;
				valueWhenVisible = null;
			}
		}
	}
}
