/*
 * Tutorial step on the button inside a ButtonSubPrefab instance. The button stays non-interactive
 * while the step is locked. On trigger it becomes interactive and popup messages are dispatched,
 * and a click then completes the step and drops the listener.
 */
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.UI;
using Pelsara.LaneRacers.UI.Widgets;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.Tutorials.UI {
public class ButtonSubPrefabTutorial : UiTutorial {
    [SerializeField] private PopupMessage[] messages;

    [SerializeField] private ButtonSubPrefab subPrefab;

    private Button button;

    public override void OnWindowInitialized(Window window) {
        // Falls back to a ButtonSubPrefab on this object when none is assigned in the inspector.
        if (subPrefab == null) {
            subPrefab = GetComponent<ButtonSubPrefab>();
        }
        
        // The sub-prefab instance must already exist at window initialization, since the button is
        // resolved only once, here.
        button = subPrefab.Instance.GetComponent<Button>();
        
        base.OnWindowInitialized(window);
    }

    protected override void OnTriggerTutorial() {
        button.interactable = true;
        
        DispatchPopupMessages(messages);

        button.onClick.AddListener(CompleteTutorial);
    }

    protected override void OnTutorialLocked() {
        button.interactable = false;
    }

    protected override void OnTutorialCompleted() {
        button.onClick.RemoveListener(CompleteTutorial);
    }
}
}
