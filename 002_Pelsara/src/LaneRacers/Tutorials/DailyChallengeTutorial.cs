/*
 * UI tutorial whose content is hidden while locked. Triggering shows the content, dispatches every
 * popup message and marks the step completed in the same call, and completion leaves the content
 * visible.
 */
using Pelsara.LaneRacers.UI;
using UnityEngine;

namespace Pelsara.LaneRacers.Tutorials {
public class DailyChallengeTutorial : UiTutorial {
    [SerializeField] private PopupMessage[] messages;

    [SerializeField] private GameObject contentParent;

    protected override void OnTriggerTutorial() {
        contentParent.SetActive(true);
        
        DispatchPopupMessages(messages);
        
        CompleteTutorial();
    }

    protected override void OnTutorialLocked() {
        contentParent.SetActive(false);
    }

    protected override void OnTutorialCompleted() {
        contentParent.SetActive(true);
    }
}
}
