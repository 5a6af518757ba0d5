/*
 * Turns a button into a tutorial step. The button is found when the window initializes and, if
 * lockButtonBeforeTutorial is set, made non-interactive while the step is locked. On trigger the
 * button is made interactive, the popup messages are dispatched, and a click listener is added
 * that completes the step. If the queued action service holds pending actions, the trigger waits
 * its turn in that queue. Completion removes the click listener, and AddSubstitutionString lets
 * callers extend a message's substitution strings.
 */
using System;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.SubPrefab;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Lifecycle;
using Pelsara.LaneRacers.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.Tutorials {
public class TutorialButton : UiTutorial {
    [Inject] private QueuedActionService queuedActionService;
    
    [SerializeField] private PopupMessage[] tutorialMessages;
    [SerializeField] private bool lockButtonBeforeTutorial = true;

    private Button button;
    /// <summary>
    /// Set from the moment a trigger is scheduled until it runs, so repeated triggers while queued
    /// don't enqueue the step twice.
    /// </summary>
    private bool hasBeenScheduled;

    /// <summary>
    /// Checks the root, then its children, then the children of its SubPrefab's instance, and
    /// returns the first Button found, or null if none is found.
    /// </summary>
    public static Button FindButton(GameObject root) {
        Button imageButton = root.GetComponent<Button>();
        if (imageButton == null) {
            imageButton = root.GetComponentInChildren<Button>();
        }

        if (imageButton == null) {
            SubPrefab subPrefab = root.GetComponent<SubPrefab>();
            if (subPrefab != null) {
                imageButton = subPrefab.InstanceGameObject.GetComponentInChildren<Button>();
            }
        }

        return imageButton;
    }

    public override void OnWindowInitialized(Window window) {
        base.OnWindowInitialized(window);
        button = FindButton(gameObject);
    }

    protected override void OnTriggerTutorial() {
        if (hasBeenScheduled) {
            return;
        }

        hasBeenScheduled = true;

        // Defers behind any pending queued actions. Otherwise the step runs immediately.
        if (queuedActionService.HasActions()) {
            queuedActionService.QueueAction(TriggerTutorial);
        }
        else {
            TriggerTutorial();
        }
    }
    
    private void TriggerTutorial() {
        hasBeenScheduled = false;
        button.interactable = true;
        
        DispatchPopupMessages(tutorialMessages);
        
        // The listener is removed in OnTutorialCompleted, so later clicks don't complete the step
        // again.
        button.onClick.AddListener(CompleteTutorial);
    }
    
    protected override void OnTutorialLocked() {
        // When the flag is false, the button keeps whatever interactable state it already had.
        if (lockButtonBeforeTutorial) {
            button.interactable = false;
        }
    }

    protected override void OnTutorialCompleted() {
        button.onClick.RemoveListener(CompleteTutorial);
    }

    /// <summary>
    /// Appends the substitution string to the string array 
    /// </summary>
    /// <param name="messageIndex">The index of the message to add the substitution string to</param>
    /// <param name="substitution">The string to add to the collection</param>
    public void AddSubstitutionString(int messageIndex, string substitution) {
        // Throws if messageIndex is outside tutorialMessages.
        PopupMessage message = tutorialMessages[messageIndex];
        
        // Arrays can't grow, so the strings are copied into an array one longer and the new string
        // goes in the last slot; ["a","b"] plus "c" becomes ["a","b","c"].
        string[] substitutionStrings = new string[message.LocalizationSubstitutionStrings.Length + 1];
        Array.Copy(message.LocalizationSubstitutionStrings, substitutionStrings, message.LocalizationSubstitutionStrings.Length);
        substitutionStrings[substitutionStrings.Length - 1] = substitution;

        message.LocalizationSubstitutionStrings = substitutionStrings;
    }
}
}
