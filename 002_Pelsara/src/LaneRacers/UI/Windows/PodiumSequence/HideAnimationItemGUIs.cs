/*
 * An invisible podium step whose only job is to run the AnimateOutEnumerator of other steps, one
 * after another in array order. Its flags decide when the window calls that: with an active,
 * unfinished cup it is displayed and does not stay, so the listed steps are hidden; with no cup it
 * stays, so they remain visible.
 */
using System.Collections;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Windows.PodiumSequence
{

    public class HideAnimationItemGUIs : BaseAnimationItemGUI
    {

        [SerializeField] private BaseAnimationItemGUI[] stepsToHide;

        private bool shouldStayOnScreen;
        private bool needToBeDisplayed;

        public override bool StayOnScreen => shouldStayOnScreen;
        public override bool NeedToBeDisplayed => needToBeDisplayed;

        public override void ResetToHidden()
        {
            
        }

        public override void Setup(bool isCupActive, bool isQualifyingForNextLeague, bool willStartQualifyingForNextLeague, bool isCupCompleted)
        {
            // Example: with isCupActive true and isCupCompleted false this is false and
            // needToBeDisplayed is true, so the window calls AnimateOutEnumerator.
            shouldStayOnScreen = isCupActive == false && isCupCompleted == false;
            needToBeDisplayed = isCupCompleted == false;
        }

        public override void PrepareForAnimation()
        {
            
        }

        public override IEnumerator AnimateInEnumerator()
        {
            yield break;
        }

        public override IEnumerator AnimateOutEnumerator()
        {
            // Each step's exit runs to completion before the next one starts.
            foreach (BaseAnimationItemGUI baseAnimationItemGUI in stepsToHide)
            {
                yield return baseAnimationItemGUI.AnimateOutEnumerator();
            }
        }
    }
}
