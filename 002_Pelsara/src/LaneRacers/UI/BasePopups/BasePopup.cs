/*
 * Animates a popup's scale, background rectangle and content fade between a hidden and a shown
 * layout, and can close its window once hidden. The window calls OnWindowInitialized first, which
 * stores the window, snaps to the hidden state and wires the close buttons; OnWindowShow then
 * opens the popup only if autoOpenOnShow is set. The shown flag changes only when the last tween
 * of Show or Hide completes, and the WaitForShown and WaitForHidden coroutines poll it each frame.
 */
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.Ui.BasePopups
{
    public class BasePopup : MonoBehaviour, IOnWindowShow, IOnWindowInitialized
    {
        [SerializeField] private Image backgroundImage = default;
        [SerializeField] private Button[] closeButtons = default;
        [SerializeField] private CanvasGroup contentCanvasGroup = default;

        /// <summary>
        /// When false, other code must call Show after the window appears.
        /// </summary>
        [SerializeField] private bool autoOpenOnShow = false;

        /// <summary>
        /// When true, finishing Hide closes the owning window, passing openLast to Close.
        /// </summary>
        [SerializeField] private bool autoCloseWindowOnHidden = false;
        [SerializeField, HideIf("autoCloseWindowOnHidden", false)] private bool openLast = default;

        /// <summary>
        /// Hidden and shown layouts of the background; Show and Hide tween between them, and the
        /// context menu items below apply or capture them in the editor.
        /// </summary>
        [SerializeField] private Vector2 backgroundSizeDeltaHidden = new Vector2(885, 186);
        [SerializeField] private Vector2 backgroundSizeDeltaShown = new Vector2(885, 1122);

        [SerializeField] private Vector2 backgroundAnchoredPositionHidden = new Vector2(0, 387);
        [SerializeField] private Vector2 backgroundAnchoredPositionShown = new Vector2(0, 0);

        private RectTransform cachedBaseRectTransform;
        private RectTransform baseRectTransform
        {
            get
            {
                if (cachedBaseRectTransform == null)
                {
                    cachedBaseRectTransform = (RectTransform) transform;
                }

                return cachedBaseRectTransform;
            }
        }

        private Window window;

        /// <summary>
        /// Starts true; the instant Hide in OnWindowInitialized sets it to false.
        /// </summary>
        private bool shown = true;

        public virtual void OnWindowShow()
        {
            if (autoOpenOnShow)
            {
                Show();
            }
        }

        public virtual void Show()
        {
            // Timeline from the call: scale up over 0–0.3 s, background grows over 0.2–0.7 s,
            // content fades in over 0.7–1.0 s, and only then is shown set. Every tween uses
            // SetUpdate(true), so the animation runs even while Time.timeScale is 0.
            baseRectTransform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetUpdate(true);

            backgroundImage.rectTransform.DOSizeDelta(backgroundSizeDeltaShown, 0.5f).SetDelay(0.2f).SetEase(Ease.InOutCirc).SetUpdate(true);
            backgroundImage.rectTransform.DOAnchorPos(backgroundAnchoredPositionShown, 0.5f).SetDelay(0.2f).SetEase(Ease.InOutCirc).SetUpdate(true);
            contentCanvasGroup.DOFade(1, 0.3f).SetDelay(0.7f).SetUpdate(true).OnComplete(() => shown = true);
        }

        public virtual void Hide(bool animated = true)
        {
            if (!animated)
            {
                // The instant path jumps straight to the hidden layout and closes the window
                // within the same call.
                baseRectTransform.transform.localScale = Vector3.zero;
                ApplyHiddenTransform();
                contentCanvasGroup.alpha = 0;

                if (autoCloseWindowOnHidden)
                {
                    window.Close(openLast);
                }

                shown = false;
            }
            else
            {
                // This fade uses SetUpdate(true), so it ignores Time.timeScale like the other
                // tweens.
                contentCanvasGroup.DOFade(0, 0.15f).SetUpdate(true);
                // Content fades over 0–0.15 s, the background shrinks over 0.15–0.45 s and the
                // root scales to zero over 0.3–0.4 s; the window close and the shown flag wait for
                // the scale tween to finish.
                backgroundImage.rectTransform.DOSizeDelta(backgroundSizeDeltaHidden, 0.3f).SetDelay(0.15f).SetEase(Ease.InOutCirc).SetUpdate(true);
                backgroundImage.rectTransform.DOAnchorPos(backgroundAnchoredPositionHidden, 0.3f).SetDelay(0.15f).SetEase(Ease.InOutCirc).SetUpdate(true);
                baseRectTransform.DOScale(0, 0.1f).SetDelay(0.3f).SetEase(Ease.OutQuint).SetUpdate(true).OnComplete(() =>
                {
                    if (autoCloseWindowOnHidden)
                    {
                        window.Close(openLast);
                    }

                    shown = false;
                });
            }
        }

        public virtual void OnWindowInitialized(Window window)
        {
            this.window = window;
            // Snaps to the hidden layout without animation, so the popup starts hidden before any
            // Show.
            Hide(false);

            for (int i = 0; i < closeButtons.Length; i++)
            {
                Button closebutton = closeButtons[i];

                if (closebutton == null)
                {
                    continue;
                }

                // Null entries in the array are skipped.
                closebutton.onClick.AddListener(OnClickToClose);
            }
        }

        /// <summary>
        /// Removes the same listeners that OnWindowInitialized added.
        /// </summary>
        protected virtual void OnDestroy()
        {
            for (int i = 0; i < closeButtons.Length; i++)
            {
                Button closebutton = closeButtons[i];

                if (closebutton == null)
                {
                    continue;
                }

                closebutton.onClick.RemoveListener(OnClickToClose);
            }
        }

        private void OnClickToClose()
        {
            Hide();
        }

        [ContextMenu("Apply Hidden Transform Settings")]
        private void ApplyHiddenTransform()
        {
            backgroundImage.rectTransform.sizeDelta = backgroundSizeDeltaHidden;
            backgroundImage.rectTransform.anchoredPosition = backgroundAnchoredPositionHidden;
        }

        [ContextMenu("Apply Shown Transform Settings")]
        private void ApplyShownTransform()
        {
            backgroundImage.rectTransform.sizeDelta = backgroundSizeDeltaShown;
            backgroundImage.rectTransform.anchoredPosition = backgroundAnchoredPositionShown;
        }

        [ContextMenu("Save current Shown Transform Settings")]
        private void SaveCurrentSettingsAsShown()
        {
            backgroundSizeDeltaShown = backgroundImage.rectTransform.sizeDelta;
            backgroundAnchoredPositionShown = backgroundImage.rectTransform.anchoredPosition;
        }

        [ContextMenu("Save current Hidden Transform Settings")]
        private void SaveCurrentSettingsAsHidden()
        {
            backgroundSizeDeltaHidden = backgroundImage.rectTransform.sizeDelta;
            backgroundAnchoredPositionHidden = backgroundImage.rectTransform.anchoredPosition;
        }

        /// <summary>
        /// Yields one frame at a time until the Show fade has finished; returns at once if shown is
        /// already true.
        /// </summary>
        public IEnumerator WaitForShown()
        {
            while (!shown)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Yields until the Hide scale tween, or the instant Hide, has cleared shown.
        /// </summary>
        public IEnumerator WaitForHidden()
        {
            while (shown)
            {
                yield return null;
            }
        }
    }

}
