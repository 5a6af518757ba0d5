/*
 * Drives two tier-progress panels together, one for tier progress and one for the locked state.
 * Show displays each panel only if it reports NeedsToBeDisplayed and hides it without animation
 * otherwise, so both, one or neither may appear. Hide and ToggleBackground apply to both panels.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Widgets.TierProgress
{
    public class TierProgressController : MonoBehaviour
    {
        [SerializeField] private TierProgressLockedGUISubPrefab tierProgressLockedGUISubPrefab;

        [SerializeField] private TierProgressGUISubPrefab tierProgressGUISubPrefab;

        public void ToggleBackground(bool showBackground)
        {
            tierProgressGUISubPrefab.Instance.ToggleBackground(showBackground);
            tierProgressLockedGUISubPrefab.Instance.ToggleBackground(showBackground);
        }

        public void Hide(bool animated = true)
        {
            tierProgressGUISubPrefab.Instance.Hide(animated);
            tierProgressLockedGUISubPrefab.Instance.Hide(animated);
        }

        public void Show()
        {
            if (tierProgressGUISubPrefab.Instance.NeedsToBeDisplayed)
            {
                tierProgressGUISubPrefab.Instance.Show();
            }
            else
            {
                // Hidden without animation, so a panel that is not needed plays no exit.
                tierProgressGUISubPrefab.Instance.Hide(false);
            }

            if (tierProgressLockedGUISubPrefab.Instance.NeedsToBeDisplayed)
            {
                tierProgressLockedGUISubPrefab.Instance.Show();
            }
            else
            {
                tierProgressLockedGUISubPrefab.Instance.Hide(false);
            }
        }
    }
}
