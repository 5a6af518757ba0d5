/*
 * Applies the inspector background setting to the spawned locked tier widget and, only in play
 * mode, instantly hides it when it should start hidden.
 */
using Pelsara.Framework.SubPrefab;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Widgets.TierProgress
{
	public class TierProgressLockedGUISubPrefab : SubPrefab<TierProgressLockedGUI>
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
