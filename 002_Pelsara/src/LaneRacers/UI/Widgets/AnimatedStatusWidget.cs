/*
 * Squashes the status text flat after each base update and springs it back to full height, so
 * every value change pops.
 */
using DG.Tweening;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Widgets
{
	public abstract class AnimatedStatusWidget : StatusWidget
	{
		[SerializeField] private Ease scaleYEasy = Ease.OutBounce;
		[SerializeField] private float scaleYDuration = 0.5f;

		protected override void UpdateView() 
		{
			base.UpdateView();
			
			statusText.transform.localScale = new Vector3(1, 0, 1);
			statusText.transform.DOScaleY(1, scaleYDuration).SetEase(scaleYEasy);
		}
	}
}
