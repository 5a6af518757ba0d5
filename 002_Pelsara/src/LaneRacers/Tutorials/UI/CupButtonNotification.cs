/*
 * Shows or hides a notification object each time its window gains focus. It is shown only when the
 * Cup tutorial is complete and CupHighlight is not. Services are injected and the focus handler is
 * registered on window initialization.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using UnityEngine;

namespace Pelsara.LaneRacers.Tutorials.UI {
public class CupButtonNotification : MonoBehaviour, IOnWindowInitialized {
    [Inject] private TutorialService tutorialService;
    
    [SerializeField] private GameObject notificationObject;
    
    public void OnWindowInitialized(Window window) {
        ServiceInjector.InjectInto(this);
        
        window.OnFocusEvent += OnFocus;
    }

    private void OnFocus(IWindow window) {
        // Cup done with CupHighlight pending shows the object; every other combination hides it.
        bool showNotification = tutorialService.DidCompleteTutorial(TutorialId.Cup) && !tutorialService.DidCompleteTutorial(TutorialId.CupHighlight);
        
        notificationObject.SetActive(showNotification);
    }
}
}
