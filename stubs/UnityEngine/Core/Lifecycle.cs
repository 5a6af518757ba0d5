// Stand-in for the Unity engine's player loop: finds the lifecycle messages by name (private and inherited
// too), orders behaviours by execution order, and runs Awake/OnEnable/Start/Update/... and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The message methods a script type declares, and its execution order.
    /// </summary>
    internal sealed class Messages
    {
        /// <summary>
        /// This stub dispatches only these messages; Unity also sends others, such as the
        /// OnCollision and 2D physics messages, which a script here never receives.
        /// </summary>
        public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy;
        public MethodInfo OnApplicationPause, OnApplicationFocus, OnApplicationQuit;
        public MethodInfo OnTriggerEnter, OnTriggerStay, OnTriggerExit;
        public int Order;
    }

    /// <summary>
    /// The scheduler behind every behaviour: lifecycle calls in Unity's order.
    /// </summary>
    internal static class Lifecycle
    {
        private static readonly Dictionary<Type, Messages> s_Messages = new Dictionary<Type, Messages>();

        /// <summary>Every live behaviour, sorted by execution order, then by creation.</summary>
        private static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();

        private static readonly List<Behaviour> s_StartQueue = new List<Behaviour>();
        private static readonly List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();
        private static int s_EnableCounter;

        #region Messages and order

        internal static Messages MessagesOf(Type type)
        {
            if (!s_Messages.TryGetValue(type, out Messages m))
            {
                m = new Messages { Order = ExecutionOrderOf(type) };
                foreach (FieldInfo field in typeof(Messages).GetFields())
                {
                    if (field.FieldType == typeof(MethodInfo))
                    {
                        Type argument = field.Name.StartsWith("OnTrigger") ? typeof(Collider) : field.Name.StartsWith("OnApplication") ? typeof(bool) : null;
                        field.SetValue(m, FindMessage(type, field.Name, argument));
                    }
                }

                s_Messages[type] = m;
            }

            return m;
        }

        /// <summary>
        /// The most derived method of that name, of any visibility, below the engine's base classes: without
        /// parameters, or (for messages that pass one) taking the argument.
        /// </summary>
        private static MethodInfo FindMessage(Type type, string name, Type argument)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (method.Name == name && !method.IsGenericMethodDefinition && (parameters.Length == 0 ||
                        (argument != null && parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(argument))))
                    {
                        return method;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// [DefaultExecutionOrder], or else the order of any attribute named ExecutionOrderAttribute that has
        /// an int Order/order property or field (the game declares one of its own). 0 when neither is there.
        /// </summary>
        internal static int ExecutionOrderOf(Type type)
        {
            // This stub takes the order only from attributes; Unity also applies the order set in
            // the project's Script Execution Order settings, which it does not read.
            foreach (object attribute in type.GetCustomAttributes(true))
            {
                if (attribute is DefaultExecutionOrder order)
                {
                    return order.order;
                }

                Type at = attribute.GetType();
                if (at.Name == "ExecutionOrderAttribute")
                {
                    const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase;
                    PropertyInfo property = at.GetProperty("Order", flags);
                    if (property != null && property.PropertyType == typeof(int))
                    {
                        return (int)property.GetValue(attribute);
                    }

                    FieldInfo field = at.GetField("Order", flags);
                    if (field != null && field.FieldType == typeof(int))
                    {
                        return (int)field.GetValue(attribute);
                    }
                }
            }

            return 0;
        }

        /// <summary>Calls a message; an exception is logged and the caller goes on, as in Unity.</summary>
        internal static object Invoke(Object target, MethodInfo method, object argument = null)
        {
            if (method == null)
            {
                return null;
            }

            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static int IndexOfRef<T>(List<T> list, T item) where T : class
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (ReferenceEquals(list[i], item))
                {
                    return i;
                }
            }

            return -1;
        }

        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int index = IndexOfRef(list, item);
            if (index >= 0)
            {
                list.RemoveAt(index);
            }
        }

        #endregion

        #region Activation

        /// <summary>Registers a new component with the scheduler (behaviours) or the physics (colliders).</summary>
        internal static void Added(Component component)
        {
            if (component is Behaviour b)
            {
                b.m_Order = MessagesOf(b.GetType()).Order;
                int index = s_Behaviours.Count;
                while (index > 0 && s_Behaviours[index - 1].m_Order > b.m_Order)
                {
                    index--;
                }

                s_Behaviours.Insert(index, b);
            }
            else if (component is Collider collider)
            {
                Physics.s_Colliders.Add(collider);
            }
        }

        /// <summary>Awake then OnEnable on each behaviour of a batch, in execution order (stable).</summary>
        internal static void Activate(List<Behaviour> batch)
        {
            foreach (Behaviour b in batch.OrderBy(x => x.m_Order))
            {
                if (b.m_Destroyed || !b.m_GameObject.activeInHierarchy)
                {
                    continue;
                }

                if (!b.m_Awoken)
                {
                    b.m_Awoken = true;
                    Invoke(b, MessagesOf(b.GetType()).Awake);
                }

                if (b.m_Enabled && !b.m_OnEnableCalled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
                {
                    CallOnEnable(b);
                }
            }
        }

        internal static void CallOnEnable(Behaviour b)
        {
            b.m_OnEnableCalled = true;
            b.m_EnableStamp = ++s_EnableCounter;
            if (!b.m_Started && !b.m_StartQueued)
            {
                b.m_StartQueued = true;
                s_StartQueue.Add(b);
            }

            Invoke(b, MessagesOf(b.GetType()).OnEnable);
        }

        /// <summary>OnDisable; when the object goes inactive (or is destroyed) its coroutines stop too.</summary>
        internal static void CallOnDisable(Behaviour b, bool deactivating)
        {
            if (deactivating && b is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
            }

            if (b.m_OnEnableCalled)
            {
                b.m_OnEnableCalled = false;
                Invoke(b, MessagesOf(b.GetType()).OnDisable);
            }
        }

        /// <summary>The object and its descendants, parents first; only through active ones unless all.</summary>
        internal static List<GameObject> Tree(GameObject root, bool all)
        {
            List<GameObject> result = new List<GameObject>();
            AddTree(root.m_Transform, all, result);
            return result;
        }

        private static void AddTree(Transform t, bool all, List<GameObject> result)
        {
            result.Add(t.m_GameObject);
            foreach (Transform child in t.m_Children.ToArray())
            {
                if (all || child.m_GameObject.m_ActiveSelf)
                {
                    AddTree(child, all, result);
                }
            }
        }

        internal static List<Behaviour> BehavioursIn(IEnumerable<GameObject> objects)
        {
            List<Behaviour> result = new List<Behaviour>();
            foreach (GameObject go in objects)
            {
                result.AddRange(go.m_Components.OfType<Behaviour>());
            }

            return result;
        }

        /// <summary>The object's activeInHierarchy changed: enable or disable everything below it.</summary>
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            List<Behaviour> behaviours = BehavioursIn(Tree(go, false));
            if (nowActive)
            {
                Activate(behaviours);
            }
            else
            {
                foreach (Behaviour b in behaviours)
                {
                    CallOnDisable(b, true);
                }
            }
        }

        internal static void Loaded(ScriptableObject asset)
        {
            Messages m = MessagesOf(asset.GetType());
            Invoke(asset, m.Awake);
            Invoke(asset, m.OnEnable);
        }

        #endregion

        #region Frame passes

        /// <summary>Start for every behaviour enabled since the last pass, in execution order.</summary>
        internal static void RunStarts()
        {
            for (int pass = 0; pass < 10 && s_StartQueue.Count > 0; pass++)
            {
                List<Behaviour> batch = s_StartQueue.OrderBy(b => b.m_Order).ThenBy(b => b.m_InstanceID).ToList();
                s_StartQueue.Clear();
                foreach (Behaviour b in batch)
                {
                    b.m_StartQueued = false;
                    if (b.m_Destroyed || b.m_Started || !b.m_OnEnableCalled)
                    {
                        continue;
                    }

                    b.m_Started = true;
                    if (Invoke(b, MessagesOf(b.GetType()).Start) is IEnumerator routine && b is MonoBehaviour mb)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
        }

        /// <summary>One message on every started, active and enabled behaviour, in execution order.</summary>
        internal static void Run(Func<Messages, MethodInfo> message)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Started && b.m_OnEnableCalled && !b.m_Destroyed)
                {
                    Invoke(b, message(MessagesOf(b.GetType())));
                }
            }
        }

        /// <summary>An application message to every behaviour that has woken (only active ones unless all).</summary>
        internal static void Broadcast(Func<Messages, MethodInfo> message, object argument, bool all)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Awoken && !b.m_Destroyed && (all || b.m_GameObject.activeInHierarchy))
                {
                    Invoke(b, message(MessagesOf(b.GetType())), argument);
                }
            }
        }

        /// <summary>A trigger message to every behaviour on the object, enabled or not (as in Unity).</summary>
        internal static void SendTrigger(GameObject go, Func<Messages, MethodInfo> message, Collider other)
        {
            foreach (Behaviour b in go.m_Components.OfType<Behaviour>().ToArray())
            {
                if (b.m_Awoken && !b.m_Destroyed)
                {
                    Invoke(b, message(MessagesOf(b.GetType())), other);
                }
            }
        }

        /// <summary>The enabled behaviour implementing T that was enabled last, or null.</summary>
        internal static Behaviour LastEnabled<T>()
        {
            Behaviour best = null;
            foreach (Behaviour b in s_Behaviours)
            {
                if (b is T && b.isActiveAndEnabled && (best == null || b.m_EnableStamp > best.m_EnableStamp))
                {
                    best = b;
                }
            }

            return best;
        }

        #endregion

        #region Destruction

        internal static void QueueDestroy(Object obj, double time)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, double>(obj, time));
        }

        /// <summary>Destroys what Destroy queued for now or earlier.</summary>
        internal static void ProcessDestroyQueue()
        {
            double now = Time.s_Time + 1e-5;
            List<KeyValuePair<Object, double>> due = s_DestroyQueue.FindAll(e => e.Value <= now);
            s_DestroyQueue.RemoveAll(e => e.Value <= now);
            foreach (KeyValuePair<Object, double> entry in due)
            {
                DestroyNow(entry.Key);
            }
        }

        /// <summary>
        /// OnDisable (if enabled) then OnDestroy (if it woke) on everything the object takes with it, then marks
        /// it all destroyed (== null from then on).
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }

            if (obj is GameObject go)
            {
                List<GameObject> tree = Tree(go, true);
                List<Behaviour> behaviours = BehavioursIn(tree);
                foreach (Behaviour b in behaviours)
                {
                    CallOnDisable(b, true);
                }

                foreach (Behaviour b in behaviours)
                {
                    if (b.m_Awoken && !b.m_Destroyed)
                    {
                        Invoke(b, MessagesOf(b.GetType()).OnDestroy);
                    }
                }

                go.m_Transform.SetParentRaw(null);
                foreach (GameObject part in tree)
                {
                    foreach (Component c in part.m_Components)
                    {
                        MarkDestroyed(c);
                    }

                    MarkDestroyed(part);
                }
            }
            else if (obj is Transform t)
            {
                Debug.LogError("Can't destroy the Transform of '" + t.name + "'; destroy the GameObject instead");
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b)
                {
                    CallOnDisable(b, true);
                    if (b.m_Awoken)
                    {
                        Invoke(b, MessagesOf(b.GetType()).OnDestroy);
                    }
                }

                RemoveRef(c.m_GameObject.m_Components, c);
                MarkDestroyed(c);
            }
            else
            {
                if (obj is ScriptableObject)
                {
                    Messages m = MessagesOf(obj.GetType());
                    Invoke(obj, m.OnDisable);
                    Invoke(obj, m.OnDestroy);
                }

                MarkDestroyed(obj);
            }
        }

        private static void MarkDestroyed(Object obj)
        {
            obj.m_Destroyed = true;
            Object.s_Live.Remove(obj);
            if (obj is Behaviour b)
            {
                RemoveRef(s_Behaviours, b);
                if (b is MonoBehaviour mb)
                {
                    Coroutines.StopAll(mb);
                    Coroutines.CancelInvoke(mb, null);
                }
            }
            else if (obj is Collider collider)
            {
                RemoveRef(Physics.s_Colliders, collider);
            }
        }

        /// <summary>Destroys every object (game objects first), for Runner.Reset; what their OnDestroy makes goes too.</summary>
        internal static void DestroyAll()
        {
            for (int round = 0; round < 5 && Object.s_Live.Count > 0; round++)
            {
                foreach (Object o in Object.FindAll(typeof(GameObject), x => ((GameObject)x).m_Transform.m_Parent == null))
                {
                    DestroyNow(o);
                }

                foreach (Object o in Object.FindAll(typeof(Object), x => true))
                {
                    DestroyNow(o);
                }
            }

            foreach (Object leftover in Object.s_Live)
            {
                leftover.m_Destroyed = true;
            }

            Object.s_Live.Clear();
            s_Behaviours.Clear();
            s_StartQueue.Clear();
            s_DestroyQueue.Clear();
        }

        #endregion
    }
}
