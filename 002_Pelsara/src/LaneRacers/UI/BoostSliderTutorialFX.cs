/*
 * Keeps the nitro bar hidden during the first race tutorial until a global DisplayNitroEvent
 * arrives. Until then it shrinks the bar to scaleStart and turns off the slider's and boost bar's
 * fill effects. On the event it scales the bar up to full size, turns the effects back on and
 * forces the full-charge effects.
 */
using DG.Tweening;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Tutorials;
using UnityEngine;

namespace Pelsara.LaneRacers.UI {
    public class BoostSliderTutorialFX : MonoBehaviour {
        [Framework.Core.ServiceLocator.Inject]
        IEventTracker globalDispatcher;

        [Framework.Core.ServiceLocator.Inject]
        TutorialService tutorialService;

        [SerializeField]
        BoostSlider boostSlider;
        
        [SerializeField]
        SteppedSlider steppedSlider;

        [SerializeField]
        CanvasGroup canvasGroup;

        [SerializeField]
        RectTransform rectTransform;

        [SerializeField]
        float scaleStart = 0f;

        Tweener scaleTweener;

        [SerializeField]
        Ease easeType = Ease.OutCubic;

        [SerializeField]
        float scaleDuration = 0.5f;

        void Awake() {
            // Injection runs in Awake so the services are ready in Start.
            Framework.Core.ServiceLocator.ServiceInjector.InjectInto(this);
        }

        void Start() {
            // Once the tutorial is done, the bar is left untouched and no listener is added.
            if(tutorialService.DidCompleteTutorial(TutorialId.FirstRace)) {
                return;
            }

            globalDispatcher.Listen<DisplayNitroEvent>(OnDisplayNitro);
            steppedSlider.DisableFillEffect();
            boostSlider.DisableEffects();

            rectTransform.localScale = Vector3.one * scaleStart;
        }

        void OnDestroy() {
            globalDispatcher.Release<DisplayNitroEvent>(this);
        }

        void OnDisplayNitro(DisplayNitroEvent data) {
            Activate();
            steppedSlider.EnableFillEffect();
            boostSlider.EnableEffects();
            boostSlider.ForceNitroBarEffects();
        }

        void Activate() {
            canvasGroup.alpha = 1f;

            // Reset to scaleStart before tweening, so each event replays the grow animation from
            // the start.
            rectTransform.localScale = Vector3.one * scaleStart;

            if(scaleTweener != null) {
                scaleTweener.Kill();
            }
            scaleTweener = rectTransform.DOScale(1f, scaleDuration).SetEase(easeType);
        }
    }
}
