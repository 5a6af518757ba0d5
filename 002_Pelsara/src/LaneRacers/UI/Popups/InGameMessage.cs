/*
 * Animates one pooled banner message. ShowMessage activates it and starts a coroutine that styles
 * it, slides the background and text in, lets them drift for the screen time, slides them out and
 * finally despawns the object. The wait is a flag loop, so StopWaitingRoutine can end it early
 * when a newer message arrives. OnSpawn puts the pieces back at their start positions and clears
 * the elapsed time before each reuse.
 */
using System.Collections;
using DG.Tweening;
using Pelsara.Framework.Routines;
using Pelsara.LaneRacers.Database.InGameMessages;
using Pelsara.Pooling;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI.Popups
{
    public class InGameMessage : MonoBehaviour, IOnSpawn
    {
        [SerializeField]
        private TextMeshProUGUI messageText;
        [SerializeField]
        private Image backgroundImage;
        [SerializeField]
        private ParticleSystem bubblesParticleSystem;

        private Routine waitRoutine;
        private bool waiting;
        /// <summary>
        /// Seconds spent in the on-screen wait so far; it is reset only in OnSpawn, so each use has
        /// to come through the pool.
        /// </summary>
        private float waitingTime;

        [SerializeField]
        private float screenTime = 2.0f;

        public void ShowMessage(MessageConfig messageConfig)
        {
            gameObject.SetActive(true);

            Routine.Start(ShowMessageEnumerator(messageConfig));

            if (messageConfig.Style.AudioKeyReference != null)
            {
                messageConfig.Style.AudioKeyReference.Play(this);
            }
        }

        private IEnumerator ShowMessageEnumerator(MessageConfig targetMessageConfig)
        {
            ApplyStyle(targetMessageConfig.Style);
            bubblesParticleSystem.Play(false);
            messageText.text = targetMessageConfig.Message;
            ToggleItems(true);


            // SetUpdate(true) makes these tweens run on unscaled time, so they keep moving even
            // when Time.timeScale is 0.
            bubblesParticleSystem.transform.DOLocalMoveX(798.0f, 1.0f).SetEase(Ease.Linear).SetUpdate(true);

            backgroundImage.rectTransform.DOAnchorPosX(-150.0f, 0.3f).SetEase(Ease.InCirc).SetUpdate(true);
            messageText.rectTransform.DOAnchorPosX(-100.0f, 0.3f).SetDelay(0.15f).SetEase(Ease.InCirc).SetUpdate(true);

            // Delayed until the 0.3 s slide-in ends, then drifts slowly to x 150 as a second
            // stage; the text follows 0.15 s later.
            backgroundImage.rectTransform.DOAnchorPosX(150.0f, 1.0f).SetDelay(0.3f).SetEase(Ease.Linear).SetUpdate(true);
            messageText.rectTransform.DOAnchorPosX(100.0f, 1.5f).SetDelay(0.45f).SetEase(Ease.Linear).SetUpdate(true);

            yield return WaitScreenTimeEnumerator();

            // Killing by target removes the slide-in and drift tweens, including delayed ones that
            // have not started yet, so they cannot fight the exit tweens.
            DOTween.Kill(messageText.rectTransform);
            DOTween.Kill(backgroundImage.rectTransform);

            backgroundImage.rectTransform.DOAnchorPosX(1400.0f, 0.2f).SetEase(Ease.OutCirc).SetUpdate(true);
            var lastTween = messageText.rectTransform.DOAnchorPosX(1200.0f, 0.3f).SetEase(Ease.OutCirc).SetUpdate(true);

            // The text tween is the longer exit (0.3 s against 0.2 s), so waiting on it means both
            // have finished before the despawn.
            yield return lastTween.WaitForCompletionEnumerator();

            ToggleItems(false);
            bubblesParticleSystem.Stop(false);
            SimplePool.Despawn(gameObject);
        }

        private IEnumerator WaitScreenTimeEnumerator()
        {
            waiting = true;

            while (waiting)
            {
                // Counts scaled Time.deltaTime, unlike the unscaled tweens; with screenTime 2 at
                // 60 fps the loop ends after about 120 frames.
                waitingTime += Time.deltaTime;
                if (waitingTime >= screenTime)
                {
                    waiting = false;
                }

                yield return null;
            }
        }

        private void ToggleItems(bool isOn)
        {
            backgroundImage.gameObject.SetActive(isOn);
            messageText.gameObject.SetActive(isOn);
        }

        private void ApplyStyle(InGameMessageID messageConfigStyle)
        {
            backgroundImage.color = messageConfigStyle.BackgroundColor;
            messageText.fontSharedMaterial = messageConfigStyle.FontMaterial;
            messageText.SetMaterialDirty();
        }

        public void StopWaitingRoutine()
        {
            // The wait loop sees this on its next frame, and the message goes straight to its exit
            // slide.
            waiting = false;
        }

        void IOnSpawn.OnSpawn()
        {
            ToggleItems(false);

            // Start positions on the left; the slide-in tweens carry the pieces from x -1200
            // toward -150 and -100.
            backgroundImage.rectTransform.anchoredPosition = new Vector2(-1200.0f, 455.0f);
            messageText.rectTransform.anchoredPosition = new Vector2(-1200.0f, 455.0f);
            bubblesParticleSystem.transform.localPosition = new Vector3(-791.0f, 455.0f, 0.0f);

            waitingTime = 0.0f;
        }
    }
}
