/*
 * Base for tutorial steps tied to a window. When the window is shown, a step that isn't completed
 * either marks itself the service's active tutorial and triggers, or locks itself. A locked step
 * with a prerequisite id listens for tutorial completions and triggers once all its checks pass.
 * Subclasses supply the triggered, locked and completed behaviour and call CompleteTutorial to
 * record completion in TutorialService. Hiding the window stops the listening and clears the
 * active slot if this step holds it.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.UI;
using UnityEngine;

namespace Pelsara.LaneRacers.Tutorials {
public abstract class UiTutorial : MonoBehaviour, IOnWindowInitialized, IOnWindowShown, IOnWindowHide {
    #region Services

    [Inject] private TutorialService tutorialService;
    [Inject] private IEventTracker dispatcher;
    
    #endregion Services
    
    [SerializeField] private TutorialId id;
    [SerializeField] private TutorialId preRequisite;
    [SerializeField] private TutorialPreRequisite[] additionalPreRequisites;

    /// <summary>
    /// Caches completion so the service isn't asked again once it's known.
    /// </summary>
    private bool wasCompleted;

    protected abstract void OnTriggerTutorial();

    protected abstract void OnTutorialLocked();

    protected abstract void OnTutorialCompleted();

    public virtual void OnWindowInitialized(Window window) {
        ServiceInjector.InjectInto(this);
    }
    
    public void OnWindowShown() {
        if (WasCompleted()) {
            return;
        }
        
        if (PreRequisitesMet()) {
            tutorialService.SetAsActiveTutorial(id);
            OnTriggerTutorial();
        }
        else {
            // Without a prerequisite id nothing rechecks while the window stays shown, so the step
            // waits for the next show.
            if (preRequisite != TutorialId.None) {
                tutorialService.TutorialCompletedEvent += OtherTutorialStepCompletedEvent;
            }
            OnTutorialLocked();
        }
    }

    public void OnWindowHide() {
        // Removing a handler that was never added is a no-op, so this is fine for steps that never
        // locked.
        tutorialService.TutorialCompletedEvent -= OtherTutorialStepCompletedEvent;
        tutorialService.SetTutorialInactive(id);
    }

    /// <summary>
    /// Runs on any tutorial completion and rechecks everything. Once met, this path marks this
    /// tutorial active and stops listening.
    /// </summary>
    private void OtherTutorialStepCompletedEvent(TutorialId other) {
        if (PreRequisitesMet()) {
            tutorialService.TutorialCompletedEvent -= OtherTutorialStepCompletedEvent;
            tutorialService.SetAsActiveTutorial(id);
            OnTriggerTutorial();
        }
    }

    protected void CompleteTutorial() {
        wasCompleted = true;
        
        // Harmless if not subscribed; otherwise it stops a locked step reacting after completion.
        tutorialService.TutorialCompletedEvent -= OtherTutorialStepCompletedEvent; 
        
        tutorialService.CompleteTutorial(id);
        // The service raises TutorialCompletedEvent, which can trigger waiting steps, before this
        // subclass's completion hook runs.
        OnTutorialCompleted();
    }

    private bool WasCompleted() {
        // The assignment caches a true from the service, and once true the flag stays true.
        return wasCompleted = wasCompleted || tutorialService.DidCompleteTutorial(id);
    }

    protected virtual bool PreRequisitesMet() {
        // Only one tutorial may be active, so any active one blocks this step, including this
        // step's own id if it was already set active.
        if (tutorialService.HasActiveTutorial()) {
            return false;
        }
        
        // None means there is no prerequisite tutorial.
        if (preRequisite != TutorialId.None && !tutorialService.DidCompleteTutorial(preRequisite)) {
            return false;
        }

        // Every extra check must pass, and an empty array passes.
        for (int i = 0; i < additionalPreRequisites.Length; i++) {
            if (!additionalPreRequisites[i].PreRequisitesMet()) {
                return false;
            }
        }
        
        return true;
    }

    /// <summary>
    /// Dispatches each message in order through the event tracker, with this step as the sender.
    /// </summary>
    protected void DispatchPopupMessages(params PopupMessage[] messages) {
        for (int i = 0; i < messages.Length; i++) {
            dispatcher.Dispatch(this, messages[i]);
        }
    }
}
}
