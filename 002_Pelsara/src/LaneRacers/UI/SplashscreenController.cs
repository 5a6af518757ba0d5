/*
 * Plays the splash items found under this object one after another, each for its Duration or until
 * the screen is tapped. It then loads the Game scene additively, fades this canvas out and
 * destroys itself. The last item stays visible during loading and fading.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI
{
    public class SplashscreenController : MonoBehaviour
    {
        [SerializeField]
        private float gameTransitionDuration;
        
        private CanvasGroup canvasGroup;
        private SplashBehaviour[] behaviours;
        private Button screenButton;
        private bool didPressContinue;
        /// <summary>
        /// One instance is reused for every per-frame yield.
        /// </summary>
        private WaitForEndOfFrame yieldInstruction = new WaitForEndOfFrame();

        void Start()
        {
			Application.targetFrameRate = 60;
			screenButton = GetComponentInChildren<Button>();
			screenButton.onClick.AddListener(OnScreenClick);
			canvasGroup  = GetComponent<CanvasGroup>();
            behaviours = GetComponentsInChildren<SplashBehaviour>();
            StartCoroutine(ShowSplashItemsEnumerator());
        }

		private void OnScreenClick()
		{
			didPressContinue = true;
		}

		IEnumerator ShowSplashItemsEnumerator()
        {
			for (int i = 0; i < behaviours.Length; i++)
			{
				// Reset for each item, so a tap only skips the item that is showing when it
				// happens.
				didPressContinue = false;
				SplashBehaviour behaviour = behaviours[i];
				behaviour.Activate();
				// Example: a Duration of 3 at 60 fps waits about 180 frames, adding each frame's
				// deltaTime.
				for (float waitDuration = 0; waitDuration < behaviour.Duration && !didPressContinue; waitDuration += Time.deltaTime)
					yield return yieldInstruction;

				if (i < behaviours.Length - 1)
					behaviour.Deactivate();
			}

			AsyncOperation operation = SceneManager.LoadSceneAsync("Game", LoadSceneMode.Additive);
            yield return operation;
            
            if (canvasGroup != null)
            {
                for (float waitDuration = 0; waitDuration <= gameTransitionDuration; waitDuration += Time.deltaTime)
                {
                    // Example: with a 0.5 s transition, alpha is 0.5 after 0.25 s and near 0 at
                    // the end.
                    canvasGroup.alpha = 1 - waitDuration / gameTransitionDuration;
                    yield return yieldInstruction;
                }
            }
            Destroy(gameObject);
        }

		private void OnDestroy()
		{
			if (screenButton != null)
				screenButton.onClick.RemoveAllListeners();
		}
  }
}
