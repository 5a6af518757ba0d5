/*
 * UI tutorial step that only dispatches its popup messages when triggered. It does nothing when
 * locked or completed, and it never calls CompleteTutorial itself.
 */
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.UI;
using UnityEngine;

namespace Pelsara.LaneRacers.Tutorials {
public class TutorialItem : UiTutorial {
    
    [SerializeField] private PopupMessage[] tutorialMessages;
    
    protected override void OnTriggerTutorial() {
        DispatchPopupMessages(tutorialMessages);
    }

    protected override void OnTutorialLocked() {
    }

    protected override void OnTutorialCompleted() {
    }
}
}
