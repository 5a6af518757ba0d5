/*
 * Shows a one-time tutorial popup on a collectable tile when its window opens. It only runs after
 * a prerequisite tutorial is complete, and once this tutorial has been marked complete it never
 * shows again. The popup's continue button is the tile at a configured index in the container.
 */
#region

using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.Localizations;
using UnityEngine;

#endregion

namespace Pelsara.LaneRacers.UI
{
    public class UiCollectableTutorial : MonoBehaviour, IOnWindowInitialized, IOnWindowShown
    {
        [Pelsara.Framework.Core.ServiceLocator.Inject]
        private TutorialService tutorialService;

        [Pelsara.Framework.Core.ServiceLocator.Inject]
        private IEventTracker dispatcher;

        [SerializeField]
        private UiCollectableContainer container;

        [SerializeField]
        private int uiCollectableItemIndex;

        [SerializeField]
        private TutorialId requiredTutorial;

        [SerializeField]
        private TutorialId tutorialId;

        /// <summary>
        /// Injection waits until the window initializes, so the services are set before
        /// OnWindowShown reads them.
        /// </summary>
        public void OnWindowInitialized(Window window)
        {
            Pelsara.Framework.Core.ServiceLocator.ServiceInjector.InjectInto(this);
        }

        public void OnWindowShown()
        {
            // The tutorial stays hidden until requiredTutorial is done.
            if (!tutorialService.DidCompleteTutorial(requiredTutorial))
                return;

            if (tutorialService.DidCompleteTutorial(tutorialId))
                return;

            // The tutorial is marked complete before the popup is sent, so reopening the window
            // will not show it again, even if the player never presses the continue button.
            tutorialService.CompleteTutorial(tutorialId);

            var item = container.GetUiCollectableItem(uiCollectableItemIndex);
            // The tile itself becomes the continue button. The message key is empty and the time
            // scale is left at 1.
            var popupMessageEvent = new PopupMessage
            {
                ContinueButton = item.gameObject,
                MessageKey = string.Empty,
                TimeScale = 1.0f
            };

            dispatcher.Dispatch(this, popupMessageEvent);
        }

        /// <summary>
        /// Replaces the serialized container, which changes which container the tile index is
        /// looked up in.
        /// </summary>
        public void SetContainer(UiCollectableContainer container)
        {
            this.container = container;
        }
    }
}
