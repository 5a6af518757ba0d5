/*
 * Plays a banner animation in which a background strip and a message slide in from the left, drift
 * right and leave to the right, then raises OnAnimatedEvent. Each Show overload keeps whichever of
 * text or color it was not given. Starting again stops the running routine and snaps both parts
 * back off-screen to the left. IsDone is true when no routine is running.
 */
using DG.Tweening;
using Pelsara.Framework.Routines;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI.Widgets
{
    public class SlidingTextWidget : MonoBehaviour
    {
        public delegate void OnAnimatedDelegate();

        [SerializeField] private Image backgroundImage;
        [SerializeField] private TextMeshProUGUI messageText;
        private Routine animationRoutine;


        private string MessageText
        {
            get { return messageText.text; }
            set { messageText.text = value; }
        }

        private Color BackgroundImageColor
        {
            get { return backgroundImage.color; }
            set { backgroundImage.color = value; }
        }

        public bool IsDone
        {
            get { return animationRoutine == null; }
        }

        public event OnAnimatedDelegate OnAnimatedEvent;

        public void Show()
        {
            Show(MessageText, BackgroundImageColor);
        }

        public void Show(string text)
        {
            Show(text, BackgroundImageColor);
        }

        public void Show(Color color)
        {
            Show(MessageText, color);
        }

        public void Show(string text, Color color)
        {
            BackgroundImageColor = color;
            MessageText = text;
            StartRoutine();
        }

        private void StartRoutine()
        {
            if (animationRoutine != null)
            {
                // A new Show restarts the sequence instead of queuing behind the current one.
                animationRoutine.Stop();
                animationRoutine = null;
            }

            Hide();
            animationRoutine = Routine.Start(AnimateEnumerator());
        }

        public void Hide()
        {
            var position = backgroundImage.rectTransform.anchoredPosition;
            // x = -1200 is the starting point that the entry tweens move from.
            position.x = -1200.0f;
            backgroundImage.rectTransform.anchoredPosition = position;

            position = messageText.rectTransform.anchoredPosition;
            position.x = -1200.0f;
            messageText.rectTransform.anchoredPosition = position;
        }

        private System.Collections.IEnumerator AnimateEnumerator()
        {
            // Entry: the background reaches x = -150 in 0.3 s, and the text starts 0.15 s later
            // and reaches -100 at 0.45 s. The drift tweens then start as the entry tweens end.
            backgroundImage.rectTransform.DOAnchorPosX(-150.0f, 0.3f).SetEase(Ease.InCirc);
            messageText.rectTransform.DOAnchorPosX(-100.0f, 0.3f).SetDelay(0.15f).SetEase(Ease.InCirc);

            backgroundImage.rectTransform.DOAnchorPosX(150.0f, 1.0f).SetDelay(0.3f).SetEase(Ease.Linear);
            messageText.rectTransform.DOAnchorPosX(100.0f, 1.5f).SetDelay(0.45f).SetEase(Ease.Linear);

            // At 1.7 s both parts tween to x = 1200, and 0.3 s later, 2.0 s after the start, the
            // event fires.
            yield return new WaitForSeconds(1.7f);

            backgroundImage.rectTransform.DOAnchorPosX(1200.0f, 0.2f).SetEase(Ease.OutCirc);
            messageText.rectTransform.DOAnchorPosX(1200.0f, 0.3f).SetEase(Ease.OutCirc);

            yield return new WaitForSeconds(0.3f);

            DispatchOnAnimatedEvent();
            // Clearing the routine makes IsDone true.
            animationRoutine = null;
        }

        private void DispatchOnAnimatedEvent()
        {
            if (OnAnimatedEvent != null)
            {
                OnAnimatedEvent();
            }
        }
    }
}
