// Stand-in for the Unity engine's coroutines (Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame,
// CustomYieldInstruction, AsyncOperation, ResourceRequest) and MonoBehaviour.InvokeRepeating, run by the Runner.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of the objects a coroutine can yield to wait.
    /// </summary>
    public class YieldInstruction
    {
    }

    /// <summary>
    /// Waits that many seconds of game time, counted from each yield (the instance can be reused).
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>
    /// Waits until the end of the frame, after LateUpdate and OnGUI.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// A yield that waits while keepWaiting is true (checked once a frame).
    /// </summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    /// <summary>
    /// An operation that finishes in the background; here they are all done at once.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal AsyncOperation()
        {
        }

        /// <summary>
        /// Always true here, and progress is always 1, because every operation is finished when it
        /// is created; in Unity a load or scene change can finish on a later frame, and isDone
        /// stays false until then.
        /// </summary>
        public bool isDone
        {
            get { return true; }
        }

        public float progress
        {
            get { return 1f; }
        }
    }

    /// <summary>
    /// The result of Resources.LoadAsync.
    /// </summary>
    public class ResourceRequest : AsyncOperation
    {
        internal ResourceRequest(Object asset)
        {
            this.asset = asset;
        }

        public Object asset { get; private set; }
    }

    /// <summary>
    /// A running coroutine; yield it to wait until it ends, or pass it to StopCoroutine.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            Frame,
            Seconds,
            EndOfFrame,
            Routine
        }

        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal Wait m_Wait;
        internal int m_ResumeFrame;
        internal double m_ResumeTime;
        internal Coroutine m_WaitFor;

        internal Coroutine()
        {
        }
    }

    /// <summary>
    /// Runs the coroutines and repeated invokes of all behaviours.
    /// </summary>
    internal static class Coroutines
    {
        private sealed class Invoke
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Next;
            public float Rate;
        }

        private static readonly List<Coroutine> s_Running = new List<Coroutine>();
        private static readonly List<Invoke> s_Invokes = new List<Invoke>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }

            Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine };
            co.m_Stack.Push(routine);
            s_Running.Add(co);
            Advance(co);
            return co;
        }

        /// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
        private static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }

                if (co.m_Done)
                {
                    return;
                }

                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        Finish(co);
                        foreach (Coroutine waiting in s_Running.ToArray())
                        {
                            if (waiting.m_Wait == Coroutine.Wait.Routine && waiting.m_WaitFor == co && !waiting.m_Done)
                            {
                                Advance(waiting);
                            }
                        }

                        return;
                    }

                    continue;
                }

                object yielded = top.Current;
                if (yielded is WaitForSeconds seconds)
                {
                    co.m_Wait = Coroutine.Wait.Seconds;
                    co.m_ResumeTime = Time.s_Time + seconds.m_Seconds;
                }
                else if (yielded is WaitForEndOfFrame)
                {
                    co.m_Wait = Coroutine.Wait.EndOfFrame;
                }
                else if (yielded is Coroutine other)
                {
                    if (other.m_Done)
                    {
                        continue;
                    }

                    co.m_Wait = Coroutine.Wait.Routine;
                    co.m_WaitFor = other;
                }
                else if (yielded is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                else
                {
                    // null, an AsyncOperation (always done) or anything else: the next frame.
                    co.m_Wait = Coroutine.Wait.Frame;
                    co.m_ResumeFrame = Time.frameCount + 1;
                }

                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Stack.Clear();
            s_Running.Remove(co);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine handle, IEnumerator routine)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if ((handle != null && co == handle) || (routine != null && co.m_Owner == owner && co.m_Routine == routine))
                {
                    Finish(co);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (ReferenceEquals(co.m_Owner, owner))
                {
                    Finish(co);
                }
            }
        }

        /// <summary>After Update: resumes what waited a frame, some seconds or for another coroutine.</summary>
        internal static void RunAfterUpdate()
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                bool ready = co.m_Wait == Coroutine.Wait.Frame ? Time.frameCount >= co.m_ResumeFrame
                    : co.m_Wait == Coroutine.Wait.Seconds ? Time.s_Time + 1e-5 >= co.m_ResumeTime
                    : co.m_Wait == Coroutine.Wait.Routine && co.m_WaitFor.m_Done;
                if (ready && !co.m_Done)
                {
                    Advance(co);
                }
            }

            foreach (Invoke invoke in s_Invokes.ToArray())
            {
                while (s_Invokes.Contains(invoke) && Time.s_Time + 1e-5 >= invoke.Next)
                {
                    invoke.Next += invoke.Rate;
                    if (invoke.Rate <= 0f)
                    {
                        s_Invokes.Remove(invoke);
                    }

                    Lifecycle.Invoke(invoke.Owner, FindMethod(invoke.Owner.GetType(), invoke.Method));
                }
            }
        }

        internal static void RunEndOfFrame()
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.m_Wait == Coroutine.Wait.EndOfFrame && !co.m_Done)
                {
                    Advance(co);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            s_Invokes.Add(new Invoke { Owner = owner, Method = method, Next = Time.s_Time + time, Rate = rate });
        }

        /// <summary>Cancels the owner's invokes of that method (null: all of them).</summary>
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(i => ReferenceEquals(i.Owner, owner) && (method == null || i.Method == method));
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    return method;
                }
            }

            Debug.LogError("Trying to Invoke method: " + type.Name + "." + name + " couldn't be called.");
            return null;
        }

        internal static void Clear()
        {
            s_Running.Clear();
            s_Invokes.Clear();
        }
    }
}
