/*
 * Keeps the in-race HUD hidden while its window is open, and fades it in when the play transition
 * starts. On show it deactivates its GameObject and zeroes both canvas groups. It then waits for
 * the PlayTransition start event, which reactivates the panel and fades it in. The boost group
 * fades in only once the FirstRace tutorial is complete; otherwise it stays at alpha 0.
 */
using DG.Tweening;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.Tutorials;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class GameplayPanel : MonoBehaviour, IOnWindowInitialized, IOnWindowShow, IOnWindowHide
    {
        private const float FADE_DURATION = 0.5f;

        [Inject]
        private GameStateMachine gameStateMachine;

        [Inject]
        private TutorialService tutorialService;

        private CanvasGroup canvasGroup;

        [SerializeField]
        private CanvasGroup boostCanvasGroup;

        public void OnWindowInitialized(Window window)
        {
            ServiceInjector.InjectInto(this);
            // The main CanvasGroup is added at runtime, so the prefab does not carry one for the
            // whole-panel fade.
            this.canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }

        public void OnWindowHide()
        {
            gameStateMachine.GetTransition<PlayTransition>().OnStartTransitionEvent -= OnPlayTransition;
        }

        public void OnWindowShow()
        {
            // Deactivated and made transparent here, so the later fade always starts from 0.
            gameObject.SetActive(false);
            this.canvasGroup.alpha = 0;
            this.boostCanvasGroup.alpha = 0;
            gameStateMachine.GetTransition<PlayTransition>().OnStartTransitionEvent += OnPlayTransition;
        }

        private void OnPlayTransition()
        {
            gameObject.SetActive(true);
            this.canvasGroup.DOFade(1, FADE_DURATION);

            // During the first race the boost controls stay invisible.
            if (this.tutorialService.DidCompleteTutorial(TutorialId.FirstRace))
            {
                this.boostCanvasGroup.DOFade(1, FADE_DURATION);
            }
        }
    }
}
