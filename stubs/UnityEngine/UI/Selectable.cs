// Stand-in for the Unity engine (UnityEngine.UI.Selectable, Button, Toggle, Slider): controls
// that react to pointer clicks delivered through ExecuteEvents.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Base of the UI controls: interactable unless switched off or under a CanvasGroup that is
    /// not interactable.
    /// </summary>
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
            {
                return false;
            }

            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && !group.interactable)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gives this control the keyboard focus: it becomes the current event system's selected
        /// object, which typed text goes to (see Runner.Type).
        /// </summary>
        public virtual void Select()
        {
            if (EventSystem.current != null)
            {
                EventSystem.current.m_CurrentSelected = gameObject;
            }
        }
    }

    /// <summary>
    /// Invokes onClick when clicked with the left button while active and interactable.
    /// </summary>
    public class Button : Selectable, IPointerClickHandler
    {
        /// <summary>
        /// The click event.
        /// </summary>
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
            {
                return;
            }

            m_OnClick.Invoke();
        }
    }

    /// <summary>
    /// An on/off switch; a click flips isOn, and every change of isOn invokes onValueChanged.
    /// </summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        /// <summary>
        /// The value-changed event.
        /// </summary>
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField] private bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }

                m_IsOn = value;
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
            {
                return;
            }

            isOn = !isOn;
        }
    }

    /// <summary>
    /// A value kept between a minimum and a maximum (0 and 1 unless serialized otherwise).
    /// </summary>
    public class Slider : Selectable
    {
        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;

        public virtual float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
        }
    }
}
