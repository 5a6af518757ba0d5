/*
 * Forwards EventSystem pointer down, up and drag callbacks on this UI object as C# events, and
 * ties itself to TouchService while its window is shown.
 */
using System;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelsara.LaneRacers.InputSystem
{ 
    public class UIInput : MonoBehaviour, IOnWindowInitialized, IOnWindowShow, IOnWindowHide, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        public event Action<PointerEventData> OnPointerDownEvent;
        public event Action<PointerEventData> OnPointerUpEvent;
        public event Action<PointerEventData> OnDragEvent;

        [Inject]
        TouchService touchService;

        /// <summary>
        /// Injection happens here, so this must run before OnWindowShow, which uses touchService.
        /// </summary>
        public void OnWindowInitialized(Window window)
        {
            ServiceInjector.InjectInto(this);
        }

        public void OnWindowShow()
        {
            touchService.RegisterUIInput(this);
        }

        public void OnWindowHide()
        {
            // Each show must be paired with a hide; a second register without one would subscribe
            // TouchService's handlers twice.
            touchService.UnregisterUIInput(this);
        }

        /// <summary>
        /// The events are null when nothing is subscribed, hence the checks.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            if (OnPointerDownEvent != null)
            {
                OnPointerDownEvent(eventData);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (OnPointerUpEvent != null)
            {
                OnPointerUpEvent(eventData);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (OnDragEvent != null)
            {
                OnDragEvent(eventData);
            }
        }

    }
}
