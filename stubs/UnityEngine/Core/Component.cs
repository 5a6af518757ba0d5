// Stand-in for the Unity engine (UnityEngine.Component, Behaviour): parts attached to a GameObject.
// Behaviours take part in the lifecycle (see Lifecycle); `enabled` raises OnEnable/OnDisable.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything attached to a GameObject.
    /// </summary>
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.m_Transform; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return m_GameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(System.Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return m_GameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            m_GameObject.GetComponentsInChildren(includeInactive, result);
        }

        public T GetComponentInParent<T>()
        {
            return m_GameObject.GetComponentInParent<T>();
        }
    }

    /// <summary>
    /// A component that can be enabled and disabled and receives the lifecycle messages.
    /// </summary>
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_Awoken;
        internal bool m_OnEnableCalled;
        internal bool m_Started;
        internal bool m_StartQueued;
        internal int m_Order;
        internal int m_EnableStamp;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }

                m_Enabled = value;
                if (m_Awoken && !m_Destroyed && m_GameObject.activeInHierarchy)
                {
                    if (value)
                    {
                        Lifecycle.CallOnEnable(this);
                    }
                    else
                    {
                        Lifecycle.CallOnDisable(this, false);
                    }
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_OnEnableCalled && !m_Destroyed; }
        }
    }
}
