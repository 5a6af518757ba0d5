/*
 * Presents the challenge the player must now qualify in once they reached the tier's points goal,
 * shown only when not already qualifying and the cup is not completed. The first time, it first
 * shows a cup challenge tutorial message and waits for that popup to close. It then dims the
 * background and shows the challenge popup until the player closes it. It does not stay on screen.
 */
using System.Collections;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.LaneRacers.Ui.BasePopups;
using Pelsara.LaneRacers.UI.Widgets;
using Pelsara.Localizations;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Pelsara.LaneRacers.UI.Generic;

namespace Pelsara.LaneRacers.UI.Windows.PodiumSequence
{

    public class NewQualifyingAnimationItemGUI : BaseAnimationItemGUI
    {
        [SerializeField] private BasePopup basePopup;

        [Inject] private CupsService cupsService;
        [Inject] private TutorialService tutorialService;
        [Inject] private IEventTracker dispatcher;
        
        /// <summary>
        /// Set in Setup; the challenge GUI is only set up when this is true.
        /// </summary>
        private bool needTobeDisplayed;
        [SerializeField] private QualifyingChallengeGUI qualifyingChallengeGUI;
        [SerializeField] private GameObject shadeGameObject;

        public override bool NeedToBeDisplayed => needTobeDisplayed;
        public override bool StayOnScreen => false;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
        }

        public override void ResetToHidden()
        {
            basePopup.Hide(false);
            shadeGameObject.SetActive(false);
        }

        public override void Setup(bool isCupActive, bool isQualifyingForNextLeague, bool willStartQualifyingForNextLeague, bool isCupCompleted)
        {
            // Example: not qualifying yet, goal just reached and cup still running gives true;
            // already qualifying gives false whatever the other flags are.
            needTobeDisplayed = isQualifyingForNextLeague == false && willStartQualifyingForNextLeague && isCupCompleted == false;

            if (needTobeDisplayed == false)
            {
                return;
            }

            qualifyingChallengeGUI.Setup();
        }

        public override void PrepareForAnimation()
        {
            ResetToHidden();
        }

        public override IEnumerator AnimateInEnumerator()
        {
            if (tutorialService.DidCompleteTutorial(TutorialId.CupChallenge) == false)
            {
                // After this call the tutorial is complete, so the message is shown only once.
                ShowCupChallengeTutorial();
                IWindow popupMessageWindow = WindowID.PopupMessageWindow.GetWindow();
                // Blocks until the popup message window hides, so the tutorial text is never
                // covered by the challenge popup.
                yield return popupMessageWindow.WaitForHidden();
            }

            // The shade stays on for as long as the popup is open and is turned off once it hides.
            shadeGameObject.SetActive(true);
            basePopup.Show();
            yield return basePopup.WaitForShown();
            yield return basePopup.WaitForHidden();
            shadeGameObject.SetActive(false);
        }


        private void ShowCupChallengeTutorial()
        {
            // The message has no substitution strings and a time scale of 1.
            PopupMessage message = new PopupMessage
            {
                MessageKey = LocalizationKeys.TutorialCupChallenge,
                LocalizationSubstitutionStrings = new string[] { },
                TimeScale = 1f
            };

            // Marked complete before dispatching the message that shows it.
            tutorialService.CompleteTutorial(TutorialId.CupChallenge);
            dispatcher.Dispatch(this, message);
        }
    }
}
