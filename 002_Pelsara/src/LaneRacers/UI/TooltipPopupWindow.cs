/*
 * Shows a tooltip pointing at a UI element named in a toggle event and hides it on request, on
 * skip or when time runs out. A toggle sets and formats the text, places pointer and text against
 * the source, opens the window, then starts a routine that repositions them every frame until the
 * show time ends or the source goes inactive. OnWindowInitialized must run first, since it stores
 * the window and injects the services every handler uses.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Routines;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.EventTracking;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;

namespace Pelsara.LaneRacers.UI
{
    public class TooltipPopupWindow : MonoBehaviour, IOnWindowInitialized
    {
        private Window window;
        [SerializeField] private Image downIcon;
        [SerializeField] private Image upIcon;
        [SerializeField] private Button skipButton;
        [SerializeField] private RectTransform pointerTransform;
        [SerializeField] private RectTransform textTransform;
        [SerializeField] private TextMeshProUGUI text;

        [Inject]
        private IWindowService windowService;

        [Inject]
        private IEventTracker dispatcher;

        /// <summary>
        /// Non-null only while a show routine is running; StopRoutine clears it together with
        /// lastTooltipSource.
        /// </summary>
        private Pelsara.Framework.Routines.Routine routine;

        public void OnWindowInitialized(Window window)
        {
            this.window = window;
            ServiceInjector.InjectInto(this);
            dispatcher.Listen<ToggleTooltipEvent>(OnToggleTooltip);
            dispatcher.Listen<HideTooltipEvent>(OnHideTooltip);
            skipButton.onClick.AddListener(OnClickSkip);
        }

        private void OnDestroy()
        {
            dispatcher.ReleaseAll(this);
            skipButton.onClick.RemoveListener(OnClickSkip);
        }

        private void OnClickSkip()
        {
            HideTooltip();
        }

        private RectTransform lastTooltipSource = null;

        private void OnToggleTooltip(ToggleTooltipEvent data)
        {
            // A second toggle from the same source while the tooltip is shown acts as a close.
            if (routine != null && data.Source == lastTooltipSource)
            {
                HideTooltip();
                return;
            }

            // A tooltip already shown for another source is stopped before the new one replaces
            // it.
            StopRoutine();
            lastTooltipSource = data.Source;

            text.text = data.Tip;

            ApplyParameters(data.Parameters);

            PositionElements(data);

            windowService.Open(window);
            routine = Routine.Start(PositionElementsEnumerator(data), this);
        }

        private void OnHideTooltip(HideTooltipEvent data)
        {
            HideTooltip();
        }

        // builds the parameters into a formatted text when available
        private void ApplyParameters(string[] parameters)
        {
            if (parameters == null || parameters.Length <= 0)
            {
                return;
            }

            // The tip text is the format string, so a tip containing {0} and one parameter gets
            // that parameter filled in; a malformed format falls back to the raw tip.
            var formatString = text.text;

            try
            {
                text.text = string.Format(formatString, parameters);
            }
            catch (System.FormatException)
            {
                text.text = formatString;
            }
        }

        private IEnumerator PositionElementsEnumerator(ToggleTooltipEvent data)
        {
            var duration = GetShowTime(data);
            // Repositions every frame so the tooltip follows a moving source, and stops early once
            // the source is no longer active in the hierarchy.
            for (var elapsed = 0f; elapsed < duration && data.Source.gameObject.activeInHierarchy; elapsed += Time.deltaTime)
            {
                PositionElements(data);
                yield return new WaitForEndOfFrame();
            }

            HideTooltip();
        }
        
        private void HideTooltip()
        {
            StopRoutine();
            windowService.Close(window);
        }

        private void StopRoutine()
        {
            if (routine != null)
            {
                routine.Stop();
            }

            // Clearing the source means the next toggle for it opens rather than closes.
            lastTooltipSource = null;
            routine = null;
        }

        private void PositionElements(ToggleTooltipEvent data)
        {
            var worldRect = GetWorldRect(data.Source);
            var pointerWorldRect = GetWorldRect(pointerTransform);
            var dataPosition = data.Source.position;
            // True when the source sits above this object; then the up icon is shown and pointer
            // and text go below the source, otherwise above it.
            var direction = dataPosition.y - transform.position.y > 0;

            upIcon.gameObject.SetActive(direction);
            downIcon.gameObject.SetActive(!direction);

            var pointerTransformPosition = dataPosition.x;
            // Example: a source 100 units high and a pointer 40 high give 50 + 10 = 60 units from
            // the source centre to the pointer; a text box 80 high sits 50 + 40 + 10 = 100 away.
            // Only the pointer follows the source's x.
            var sourceOffsetY = worldRect.height / 2 + (pointerWorldRect.height / 4);
            var pointerTransformPositionY = dataPosition.y + (direction ? -sourceOffsetY : sourceOffsetY);
            pointerTransform.position = new Vector3(pointerTransformPosition, pointerTransformPositionY, pointerTransform.position.z);

            var textRectSize = GetWorldRect(textTransform);
            var textPositionOffsetY = worldRect.height / 2 + (textRectSize.height / 2) + (pointerWorldRect.height / 4);
            var textTransformPositionY = dataPosition.y + (direction ? -textPositionOffsetY : textPositionOffsetY);
            textTransform.position = new Vector3(textTransform.position.x, textTransformPositionY, textTransform.position.z);
        }

        private Rect GetWorldRect(RectTransform rectTransform)
        {
            var rect = rectTransform.rect;
            var v0 = rect.min;
            var v3 = rectTransform.rect.max;

            // pos with offset
            v0 = rectTransform.TransformPoint(v0);
            v3 = rectTransform.TransformPoint(v3);

            // The local min and max corners are moved to world space and the rect is rebuilt from
            // them, so width and height include the transform's scale.
            return new Rect(v0.x, v0.y, v3.x - v0.x, v3.y - v0.y);
        }

        private float GetShowTime(ToggleTooltipEvent data)
        {
            const float ShowTimePerCharacter = 0.1f;
            // 0.1 s per character of the unformatted tip, so a 40-character tip shows for 4 s and
            // an empty tip hides on the routine's first step.
            return ShowTimePerCharacter * data.Tip.Length;
        }
    }
}
