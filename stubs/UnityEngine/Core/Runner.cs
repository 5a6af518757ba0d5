// NOT Unity API. Plays the host's part in place of the Unity player: runs the [RuntimeInitializeOnLoadMethod]
// methods, steps frames through the player loop, delivers typed input (tap an object by name, swipe, key,
// text into the focused input field, IMGUI button, pause, resume, quit) and resets the engine to a clean state
// for tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Drives the engine stand-in: frames, input and start-up.
    /// </summary>
    public static class Runner
    {
        private const int SwipeSteps = 5;

        /// <summary>Length of one frame in unscaled seconds (Time.deltaTime = FrameDeltaTime * Time.timeScale).</summary>
        public static float FrameDeltaTime { get; set; } = 1f / 30f;

        /// <summary>Whether Application.Quit (or Runner.Quit) was called.</summary>
        public static bool HasQuit
        {
            get { return Application.s_QuitRequested; }
        }

        /// <summary>The scenes SceneManager was asked to load, oldest first.</summary>
        public static IReadOnlyList<string> SceneLoads
        {
            get { return SceneManager.s_Loads; }
        }

        /// <summary>
        /// Calls the static [RuntimeInitializeOnLoadMethod] methods of the assemblies (all loaded ones when none
        /// are given): BeforeSceneLoad ones first, then the AfterSceneLoad (default) ones.
        /// </summary>
        public static void RunInitializeOnLoadMethods(params Assembly[] assemblies)
        {
            if (assemblies.Length == 0)
            {
                assemblies = AppDomain.CurrentDomain.GetAssemblies();
            }

            var methods = assemblies.SelectMany(Resources.TypesOf).Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Select(m => new { Method = m, Attribute = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() })
                .Where(m => m.Attribute != null).ToList();
            foreach (var m in methods.OrderBy(m => m.Attribute.loadType == RuntimeInitializeLoadType.BeforeSceneLoad ? 0 : 1))
            {
                try
                {
                    m.Method.Invoke(null, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
        }

        /// <summary>
        /// Activates inactive root objects as one batch, like a scene load: Awake and OnEnable of all of them run
        /// in execution order (then by hierarchy).
        /// </summary>
        public static void Activate(params GameObject[] roots)
        {
            List<GameObject> woken = new List<GameObject>();
            foreach (GameObject root in roots)
            {
                bool wasActive = root.activeInHierarchy;
                root.m_ActiveSelf = true;
                if (!wasActive && root.activeInHierarchy)
                {
                    woken.AddRange(Lifecycle.Tree(root, false));
                }
            }

            Lifecycle.Activate(Lifecycle.BehavioursIn(woken));
        }

        #region Frames

        /// <summary>
        /// One frame: Start for new behaviours, FixedUpdate (with trigger messages after each) as many times as fixed
        /// steps fit, Update, coroutines and invokes, LateUpdate, OnGUI, end-of-frame coroutines, then Destroy.
        /// </summary>
        public static void Step()
        {
            Input.NextFrame();
            Time.frameCount++;
            Time.s_UnscaledDeltaTime = FrameDeltaTime;
            Time.s_UnscaledTime += FrameDeltaTime;
            Time.s_DeltaTime = FrameDeltaTime * Time.timeScale;
            Time.s_Time += Time.s_DeltaTime;
            Lifecycle.RunStarts();
            while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-6)
            {
                Time.s_FixedTime += Time.fixedDeltaTime;
                Time.s_InFixedStep = true;
                try
                {
                    Lifecycle.Run(m => m.FixedUpdate);
                    Physics.Step();
                }
                finally
                {
                    Time.s_InFixedStep = false;
                }
            }

            Lifecycle.RunStarts();
            Lifecycle.Run(m => m.Update);
            Coroutines.RunAfterUpdate();
            Lifecycle.Run(m => m.LateUpdate);
            GUI.BeginFrame();
            Lifecycle.Run(m => m.OnGUI);
            GUI.EndFrame();
            Coroutines.RunEndOfFrame();
            Lifecycle.ProcessDestroyQueue();
        }

        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        /// <summary>Steps frames until that much game time has passed (real time while timeScale is 0).</summary>
        public static void Wait(float seconds)
        {
            double elapsed = 0;
            while (elapsed < seconds - 1e-6)
            {
                Step();
                elapsed += Time.timeScale > 0f ? Time.s_DeltaTime : Time.s_UnscaledDeltaTime;
            }
        }

        #endregion

        #region Input

        /// <summary>
        /// Pointer down on the active object with that name or path (see FindActive), a frame, then pointer up and
        /// click, and a frame; each event goes to the object or its nearest parent that handles it. Mouse button 0
        /// is down in the first frame and up in the second.
        /// </summary>
        public static bool Tap(string objectName)
        {
            GameObject target = FindActive(objectName);
            if (target == null)
            {
                return false;
            }

            PointerEventData data = Pointer();
            Input.PressMouse(0);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            Step();
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerClickHandler);
            Step();
            return true;
        }

        /// <summary>
        /// Pointer down, begin drag, a few drag steps that add up to delta (screen pixels, a frame each), end drag
        /// and pointer up. objectName null = the most recently enabled active object with an IDragHandler.
        /// </summary>
        public static bool Swipe(string objectName, Vector2 delta)
        {
            GameObject target = objectName == null ? Lifecycle.LastEnabled<IDragHandler>()?.gameObject : FindActive(objectName);
            if (target == null)
            {
                Debug.LogWarning("[Runner] nothing to swipe" + (objectName == null ? "" : " named '" + objectName + "'"));
                return false;
            }

            PointerEventData data = Pointer();
            Input.PressMouse(0);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            Step();
            data.dragging = true;
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.beginDragHandler);
            for (int i = 0; i < SwipeSteps; i++)
            {
                data.delta = delta / SwipeSteps;
                data.position += data.delta;
                ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.dragHandler);
                Step();
            }

            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.endDragHandler);
            data.dragging = false;
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
            Step();
            return true;
        }

        private static PointerEventData Pointer()
        {
            Vector2 center = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
            return new PointerEventData(EventSystem.current) { position = center, pressPosition = center };
        }

        /// <summary>
        /// The newest active object with that name; "Parent/Name" (any depth of parents) takes only one that lies
        /// under an object of each name given before it, nearest last.
        /// </summary>
        private static GameObject FindActive(string objectName)
        {
            string[] path = objectName.Split('/');
            GameObject found = (GameObject)Object.FindAll(typeof(GameObject),
                o => o.name == path[path.Length - 1] && ((GameObject)o).activeInHierarchy && LiesUnder(((GameObject)o).transform, path)).LastOrDefault();
            if (found == null)
            {
                Debug.LogWarning("[Runner] no active object named '" + objectName + "'");
            }

            return found;
        }

        private static bool LiesUnder(Transform transform, string[] path)
        {
            int next = path.Length - 2;
            for (Transform parent = transform.parent; parent != null && next >= 0; parent = parent.parent)
            {
                if (parent.name == path[next])
                {
                    next--;
                }
            }

            return next < 0;
        }

        /// <summary>The key is down for one frame and up the next (two frames are stepped).</summary>
        public static void Key(KeyCode key)
        {
            Input.Press(key);
            Step(2);
        }

        /// <summary>
        /// Types the text into the input field that holds the keyboard focus (the current event system's selected
        /// object, as Selectable.Select left it), a character at a time as a keyboard would, each one invoking
        /// onValueChanged, then steps a frame. False when no active, interactable input field has the focus.
        /// </summary>
        public static bool Type(string text)
        {
            GameObject selected = EventSystem.current == null ? null : EventSystem.current.m_CurrentSelected;
            TMP_InputField field = selected == null || !selected.activeInHierarchy ? null : selected.GetComponent<TMP_InputField>();
            if (field == null || !field.IsInteractable())
            {
                Debug.LogWarning("[Runner] no input field has the focus");
                return false;
            }

            foreach (char character in text)
            {
                field.text += character;
            }

            Step();
            return true;
        }

        /// <summary>Presses the IMGUI button or toggle with that label in the next frame's OnGUI.</summary>
        public static void ClickGUI(string label)
        {
            GUI.pendingClick = label;
            Step();
        }

        /// <summary>OnApplicationFocus(false) and OnApplicationPause(true) on every active behaviour.</summary>
        public static void Pause()
        {
            Lifecycle.Broadcast(m => m.OnApplicationFocus, false, false);
            Lifecycle.Broadcast(m => m.OnApplicationPause, true, false);
        }

        /// <summary>OnApplicationPause(false) and OnApplicationFocus(true) on every active behaviour.</summary>
        public static void Resume()
        {
            Lifecycle.Broadcast(m => m.OnApplicationPause, false, false);
            Lifecycle.Broadcast(m => m.OnApplicationFocus, true, false);
        }

        /// <summary>Application.Quit: OnApplicationQuit on every behaviour; HasQuit is true afterwards.</summary>
        public static void Quit()
        {
            Application.Quit();
        }

        #endregion

        /// <summary>
        /// A clean engine for the next test: every object destroyed (OnDisable/OnDestroy run), time, input, physics,
        /// coroutines, loaded assets, scene requests and the quit flag cleared, PlayerPrefs read again from its file.
        /// </summary>
        public static void Reset()
        {
            Lifecycle.DestroyAll();
            Coroutines.Clear();
            Physics.Reset();
            Resources.Reset();
            Time.Reset();
            Input.Reset();
            SceneManager.s_Loads.Clear();
            Application.s_QuitRequested = false;
            GUI.Reset();
            PlayerPrefs.Reload();
            FrameDeltaTime = 1f / 30f;
        }
    }
}
