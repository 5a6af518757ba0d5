/*
 * Sub-prefab for TierProgressController that applies the background setting on instantiation. It
 * can start the controller hidden in play mode and can run Show each time its window is shown.
 */
using Pelsara.Framework.SubPrefab;
using Pelsara.Framework.UserInterface;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Widgets.TierProgress
{
    public class TierProgressControllerSubPrefab : SubPrefab<TierProgressController>, IOnWindowShow
    {
        [SerializeField] private bool startHidden;
        [SerializeField] private bool autoSetupOnWindowShow;
        [SerializeField] private bool showBackground = true;

        public override void OnInstantiate()
        {
            base.OnInstantiate();
            Instance.ToggleBackground(showBackground);

            if (startHidden && Application.isPlaying)
            {
                // Hidden without animation so nothing plays at instantiation; edit mode is
                // skipped.
                Instance.Hide(false);
            }
        }

        void IOnWindowShow.OnWindowShow()
        {
            if (autoSetupOnWindowShow)
            {
                Instance.Show();
            }
        }
    }
}
