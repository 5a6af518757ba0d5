// Stand-in for the Unity engine (UnityEngine.Object): base of every engine object. A destroyed object
// compares equal to null; Instantiate deep-copies (see Cloner), Destroy is deferred to the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base class of everything the engine keeps: game objects, components and assets.
    /// </summary>
    public class Object
    {
        private static int s_NextInstanceID;

        /// <summary>Every object that is not destroyed, for FindObjectsOfType and Runner.Reset.</summary>
        internal static readonly HashSet<Object> s_Live = new HashSet<Object>(ReferenceEqualityComparer.Instance);

        internal int m_InstanceID;
        internal bool m_Destroyed;
        internal bool m_DestroyQueued;
        private string m_Name = "";

        public Object()
        {
            Register();
        }

        /// <summary>Gives an object made without its constructor an id and a place in the live set.</summary>
        internal void Register()
        {
            m_InstanceID = ++s_NextInstanceID;
            s_Live.Add(this);
        }

        public string name
        {
            get { return this is Component c && c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name; }
            set
            {
                if (this is Component c && c.m_GameObject != null)
                {
                    c.m_GameObject.m_Name = value;
                }
                else
                {
                    m_Name = value;
                }
            }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID()
        {
            return m_InstanceID;
        }

        public override string ToString()
        {
            return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        public override int GetHashCode()
        {
            return m_InstanceID;
        }

        public override bool Equals(object other)
        {
            Object otherObject = other as Object;
            if (otherObject == null && other != null && !(other is Object))
            {
                return false;
            }

            return CompareBaseObjects(this, otherObject);
        }

        private static bool IsNull(Object o)
        {
            return (object)o == null || o.m_Destroyed;
        }

        private static bool CompareBaseObjects(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }

            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object x, Object y)
        {
            return CompareBaseObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareBaseObjects(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        #region Instantiate

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Instantiate(original, parent, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, null, true, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Cloner.Instantiate(original, parent, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, worldPositionStays, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, true, position, rotation);
        }

        #endregion

        #region Destroy and find

        /// <summary>
        /// Destroys the object at the end of the frame (or t seconds later). A game object takes its
        /// components and children with it.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj) || obj.m_DestroyQueued)
            {
                return;
            }

            obj.m_DestroyQueued = t <= 0f;
            Lifecycle.QueueDestroy(obj, Time.time + t);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            // allowDestroyingAssets is ignored in this stub, so an asset is destroyed like any
            // other object, unlike Unity, which refuses to destroy an asset unless that argument
            // is true.
            if (!IsNull(obj))
            {
                Lifecycle.DestroyNow(obj);
            }
        }

        /// <summary>No scene is ever unloaded headless, so every object already survives.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
        }

        /// <summary>
        /// Live objects of the type, oldest first; components only on active game objects.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            // Only components are checked for an active game object in this stub, so an inactive
            // GameObject itself is still returned, unlike Unity, which leaves inactive objects out
            // of FindObjectsOfType.
            return FindAll(type, o => !(o is Component c) || c.gameObject.activeInHierarchy);
        }

        internal static Object[] FindAll(Type type, Predicate<Object> filter)
        {
            List<Object> found = new List<Object>();
            foreach (Object o in s_Live)
            {
                if (type.IsInstanceOfType(o) && !o.m_Destroyed && filter(o))
                {
                    found.Add(o);
                }
            }

            found.Sort((a, b) => a.m_InstanceID.CompareTo(b.m_InstanceID));
            return found.ToArray();
        }

        #endregion
    }
}
