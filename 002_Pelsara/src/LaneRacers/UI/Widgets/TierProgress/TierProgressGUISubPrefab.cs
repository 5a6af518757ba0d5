/*
 * Applies the inspector background setting to the spawned tier progress widget and, only in play
 * mode, scales it to zero at once when it should start hidden.
 */
using Pelsara.Framework.SubPrefab;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Widgets.TierProgress
{
	public class TierProgressGUISubPrefab : SubPrefab<TierProgressGUI>
	{
		[SerializeField] private bool startHidden;
		[SerializeField] private bool showBackground = true;

		public override void OnInstantiate()
		{
			base.OnInstantiate();

			Instance.ToggleBackground(showBackground);

			if (startHidden && Application.isPlaying)
			{
				Instance.Hide(false);
			}
		}
	}
}
