/*
 * Optionally hides the spawned challenge widget at once, only in play mode, leaving edit-mode
 * instances visible.
 */
using Pelsara.Framework.SubPrefab;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Widgets
{
	public class ActiveChallengeWidgetSubPrefab : SubPrefab<ActiveChallengeWidget> 
	{
		[SerializeField] private bool startHidden;

		public override void OnInstantiate()
		{
			base.OnInstantiate();

			if (startHidden && Application.isPlaying)
			{
				Instance.Hide(false);
			}
		}
	}
}
