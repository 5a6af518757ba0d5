/*
 * Sub-prefab for SlidingTextWidget that, by default, moves the widget off-screen as soon as it is
 * instantiated in play mode.
 */
using Pelsara.Framework.SubPrefab;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Widgets
{
    public class SlidingTextWidgetSubPrefab : SubPrefab<SlidingTextWidget>
    {
        [SerializeField] private bool startHidden = true;

        public override void OnInstantiate()
        {
            base.OnInstantiate();

            // Edit-mode instantiation leaves the layout untouched.
            if (startHidden && Application.isPlaying)
            {
                Instance.Hide();
            }
        }
    }
}
