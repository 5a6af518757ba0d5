/*
 * Shows or hides a button's canvas group each time its window is shown, based either on the
 * player's completed race count or on whether a required tutorial is complete.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.PlayerSaveData;
using UnityEngine;

namespace Pelsara.LaneRacers.Tutorials
{
    public class ButtonHider : MonoBehaviour, IOnWindowShow
    {
        [SerializeField]
        private CanvasGroup canvasGroup;

        [SerializeField]
        private TutorialId requiredTutorial;

        [SerializeField]
        private bool useRaceCountInstead;
        [SerializeField]
        private int completedRacesRequired;

        [Inject]
        private TutorialService tutorialService;

        [Inject]
        private BasePlayerDataService playerDataService;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
        }

        public void OnWindowShow()
        {
            if (useRaceCountInstead)
            {
                // Unlocks at CompletedRaces >= completedRacesRequired, so a requirement of 0
                // always shows the button.
                UpdateCanvasGroup(playerDataService.PlayerData.CompletedRaces >= completedRacesRequired);
            }
            else
            {
                this.UpdateCanvasGroup(tutorialService.DidCompleteTutorial(requiredTutorial));
            }
        }

        /// <summary>
        /// Hidden means invisible, not interactable and letting raycasts pass through, not merely
        /// transparent.
        /// </summary>
        private void UpdateCanvasGroup(bool value)
        {
            canvasGroup.interactable = value;
            canvasGroup.blocksRaycasts = value;
            canvasGroup.alpha = !value ? 0.0f : 1.0f;
        }
    }
}
