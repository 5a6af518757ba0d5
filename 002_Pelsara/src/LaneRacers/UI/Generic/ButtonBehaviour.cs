/*
 * Adds press feedback to a Button. On pointer down, the graphic root snaps to 0.9 scale and the
 * icon to 1.1. On pointer up, DOTween eases both back to 1. A completed Button click plays the
 * optional sound and raises OnClickEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Pelsara.Framework.Audio.Library;
using DG.Tweening;
using System;

namespace Pelsara.LaneRacers.UI.Generic
{
    [RequireComponent(typeof(Button))]
    [RequireComponent(typeof(Image))]
    public class ButtonBehaviour : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        #region SerializeFields
        [SerializeField]
        private RectTransform graphicRoot;

        [SerializeField]
        private AudioKeyReference buttonSound;

		[SerializeField]
		private RectTransform iconRectTransform;
        #endregion

        private Button cachedButton;
        private Button button
        {
            get
            {
                if (cachedButton == null)
                {
                    cachedButton = GetComponent<Button>();
                }
                return cachedButton;
            }
        }

        public event Action OnClickEvent;

        private void Awake()
        {
            // Added in Awake and removed in OnDestroy, so the listener lives exactly as long as
            // this component.
            button.onClick.AddListener(OnPointerClick);
        }

        private void OnDestroy()
        {
            button.onClick.RemoveListener(OnPointerClick);
        }

        /// <summary>
        /// Unity calls Reset in the editor when the component is added or reset. It fills
        /// graphicRoot with the first Image found from this object downward, and falls back to this
        /// object's own RectTransform.
        /// </summary>
        void Reset()
        {
            if (graphicRoot == null)
            {
                var graphich = GetComponentInChildren<Image>();
                if (graphich != null)
                {
                    graphicRoot = graphich.rectTransform;
                }

                if (graphicRoot == null)
                {
                    graphicRoot = (RectTransform)this.transform;
                }
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (graphicRoot != null)
            {
				// The press scale is set instantly rather than tweened, so the press reads at
				// once.
				graphicRoot.localScale = new Vector3 (0.9f,0.9f,0.9f);
            }
			if (iconRectTransform != null) 
			{
				iconRectTransform.localScale = new Vector3 (1.1f, 1.1f, 1.1f);
			}
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (graphicRoot != null)
            {
                // The root springs back with an elastic ease over 0.5 s, and the icon settles with
                // a back ease over 0.3 s.
                graphicRoot.DOScale(Vector3.one, 0.5f)
                    .SetEase(Ease.OutElastic);
            }
			if (iconRectTransform != null)
			{
				iconRectTransform.DOScale(Vector3.one, 0.3f)
					.SetEase(Ease.OutBack);
			}
        }

        /// <summary>
        /// Runs on Button.onClick, so the sound and event fire only on a completed click, not on
        /// pointer down.
        /// </summary>
        public void OnPointerClick()
        {
            if (buttonSound != null)
            {
                buttonSound.Play(this);
            }
            OnClickEvent.Dispatch();
        }

        /// <summary>
        /// Empty virtual hook. Subclasses override it to show or hide a highlight.
        /// </summary>
        public virtual void SetHighlightActive(bool isOn)
        {            
        }
    }
}
