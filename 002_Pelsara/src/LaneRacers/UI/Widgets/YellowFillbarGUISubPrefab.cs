/*
 * Passes the inspector-set starting position to the spawned animated slider when it is
 * instantiated.
 */
using Pelsara.Framework.SubPrefab;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Widgets
{
	public class YellowFillbarGUISubPrefab : SubPrefab<AnimatedPositionSlider>
	{
		[SerializeField] private float initialPosition;
	
		public override void OnInstantiate()
		{
			base.OnInstantiate();

			Instance.SetInitialPosition(initialPosition);
		}
	}
}
