// Stand-in for the Unity engine (UnityEngine.GameObject): a named node with a Transform and components,
// active state propagated down the hierarchy (OnEnable/OnDisable through the Lifecycle).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An object in the scene: a Transform plus components.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;

        /// <summary>Part of an asset loaded by Resources (a prefab): never active in the hierarchy.</summary>
        internal bool m_IsAsset;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            m_IsAsset = isAsset;
            m_Transform = new Transform();
            Attach(m_Transform);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// This stub keeps any int; Unity accepts only layers 0 to 31 and logs an error for any
        /// other value.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// This stub accepts any string; Unity throws an exception when the tag is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return !m_IsAsset && ActiveInTree; }
        }

        /// <summary>Active itself and all its parents, ignoring whether it belongs to an asset.</summary>
        internal bool ActiveInTree
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public void SetActive(bool value)
        {
            // This stub ignores a call on a destroyed object; Unity throws a
            // MissingReferenceException when a destroyed GameObject is used.
            if (m_ActiveSelf == value || m_Destroyed)
            {
                return;
            }

            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            if (wasActive != activeInHierarchy)
            {
                Lifecycle.ActiveChanged(this, !wasActive);
            }
        }

        #region Components

        internal void Attach(Component component)
        {
            component.m_GameObject = this;
            m_Components.Add(component);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds the component (and the ones its [RequireComponent] names); Awake and OnEnable run at
        /// once when the object is active. A RectTransform replaces the Transform.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }

            // This stub does not check [DisallowMultipleComponent], so it adds a second copy;
            // Unity refuses to add one.
            Component component = CreateComponent(componentType);
            if (component is Behaviour behaviour && activeInHierarchy)
            {
                Lifecycle.Activate(new List<Behaviour> { behaviour });
            }

            return component;
        }

        /// <summary>Makes and attaches the component without running any message.</summary>
        internal Component CreateComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
                {
                    RectTransform rect = new RectTransform();
                    m_Transform.ReplaceWith(rect);
                    m_Components[m_Components.IndexOf(m_Transform)] = rect;
                    rect.m_GameObject = this;
                    m_Transform.m_Destroyed = true;
                    s_Live.Remove(m_Transform);
                    m_Transform = rect;
                }

                return m_Transform;
            }

            Component component = (Component)Activator.CreateInstance(componentType, true);
            Cloner.FillDefaults(component);
            Attach(component);
            Lifecycle.Added(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in m_Components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }

            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            CollectComponents(found);
            return found.ToArray();
        }

        private void CollectComponents<T>(List<T> found)
        {
            foreach (Component component in m_Components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            GetComponentsInChildren(includeInactive, found);
            return found.ToArray();
        }

        /// <summary>
        /// Components of this object and its descendants, depth first. Objects of a loaded asset count
        /// as active here, so a prefab's parts can be looked up.
        /// </summary>
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            if (includeInactive || ActiveInTree)
            {
                Collect(m_Transform, includeInactive, result);
            }
        }

        private static void Collect<T>(Transform t, bool includeInactive, List<T> result)
        {
            t.m_GameObject.CollectComponents(result);
            foreach (Transform child in t.m_Children)
            {
                if (includeInactive || child.m_GameObject.m_ActiveSelf)
                {
                    Collect(child, includeInactive, result);
                }
            }
        }

        /// <summary>The first match on this object or up its parents, skipping inactive objects.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (t.m_GameObject.ActiveInTree)
                {
                    Component found = t.m_GameObject.GetComponent(typeof(T));
                    if (found != null)
                    {
                        return (T)(object)found;
                    }
                }
            }

            return default(T);
        }

        #endregion
    }
}
