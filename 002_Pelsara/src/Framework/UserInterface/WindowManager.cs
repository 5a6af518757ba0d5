using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;

namespace Pelsara.Framework.UserInterface
{
    /// <summary>
    /// Manages windows inside this new UI-framework. It handles opening/closing and history;
    /// and supports unlimited layers for stacking/focussing.
    /// </summary>
    public class WindowManager : MonoBehaviour, IWindowService
    {
        /// <summary> Gets the Focussed Window </summary>
        public IWindow FocussedWindow
        {
            get { return focussedWindow; }
        }

        /// <summary> Gets the canvas UI camera </summary>
        public Camera UICamera
        {
            // The camera is read from the first child Canvas on first access and cached; a later
            // Canvas camera change is not picked up once a value is stored.
            get
            {
                if (uiCamera == null)
                {
                    var canvas = GetComponentInChildren<Canvas>();

                    // With no child Canvas nothing is cached, so the next call searches again.
                    if (canvas == null)
                        return null;

                    uiCamera = canvas.worldCamera;
                }

                return uiCamera;
            }
        }

        /// <summary> Gets all Windows registered with this WindowManager </summary>
        public List<Window> AllWindows => new List<Window>(windows.Values);

        /// <summary> Gets all Windows that are currently open </summary>
        public IList<Window> OpenWindows => openWindows.ToList();

        /// <summary> Gets the Window History-stack </summary>
        public IList<Window> HistoryStack => historyStack.AsList();

        /// <summary>A callback that will be called when show window callback occurs.</summary>
        public event Action<IWindow> OnShowWindowEvent;

        /// <summary>A callback that will be called when hide window callback occurs.</summary>
        public event Action<IWindow> OnHideWindowEvent;

        /// <summary>A callback that will be called when focus changes.</summary>
        public event Action<IWindow, IWindow> OnFocusWindowChangedEvent;

        /// <summary> The windows that should be open at the start of the application </summary>
        [SerializeField]
        private WindowID[] startupWindows;

        /// <summary> List of windows to instantiate after other windows, these windows can still override them when opening (Such as input blocking windows does) </summary>
        [SerializeField]
        private Window[] windowPrefabs;

        /// <summary> Record of the window currently focussed </summary>
        private Window focussedWindow;

        /// <summary> The UI-camera that is being used by this manager (get from the Canvas) </summary>
        private Camera uiCamera;

        /// <summary> Collection of managed windows by windowID-key </summary>
        private Dictionary<WindowID, Window> windows;

        /// <summary>
        /// If true, the WindowManager will open a startup window.
        /// </summary>
        [SerializeField, Header("Startup Sequence")]
        private bool useStartupWindow = true;

        /// <summary>
        /// Scope for the Window Manager to search for child elements
        /// </summary>
        [Space, SerializeField, Header("Windows")]
        private WindowSearchScope windowSearchScope = WindowSearchScope.InChildren;

        /// <summary>
        /// Cleared through SetAllowBackButton; while false, Escape is ignored in Update.
        /// </summary>
        private bool allowBackButton = true;
        /// <summary>
        /// The set of windows this manager treats as open; it changes as soon as Open or Close is
        /// called, before any show or hide animation finishes.
        /// </summary>
        private HashSet<Window> openWindows = new HashSet<Window>();
        /// <summary>
        /// Back-history of opened windows; windows with HistoryMode.Ignore are never pushed.
        /// </summary>
        private WindowHistory historyStack = new WindowHistory();

        /// <summary>
        /// Windows must be registered and initialized before the service is visible to others, and
        /// initialized events go out only after every window is in the dictionary.
        /// </summary>
        protected virtual void Awake()
        {
            InitializeWindows();
            RegisterService();
            DispatchInitializedEvents();
        }

        protected virtual void OnDestroy()
        {
            RemoveService();
        }

        protected virtual void RegisterService()
        {
            ServiceLocator.Instance.RegisterInstance<IWindowService>(this);
        }

        protected virtual void RemoveService()
        {
            ServiceLocator.Instance.Remove<IWindowService>();
        }

        private void InitializeWindows()
        {
            // Keyed by WindowID, so two windows sharing an ID cannot both be managed.
            windows = new Dictionary<WindowID, Window>();

            var allWindows = new List<Window>();

            Window[] foundWindows = null;
            switch (windowSearchScope)
            {
                case WindowSearchScope.InChildren:
                    // The true argument includes inactive children, so windows that start hidden
                    // are still found.
                    foundWindows = GetComponentsInChildren<Window>(true);
                    break;
                case WindowSearchScope.InScene:
                    foundWindows = FindObjectsOfType<Window>();
                    break;
                case WindowSearchScope.None:
                    break;
                default:
                    // Any scope value not handled above fails loudly at startup instead of leaving
                    // the manager empty.
                    throw new System.NotImplementedException("Unknown value: " + windowSearchScope);
            }

            if (foundWindows != null)
            {
                allWindows.AddRange(foundWindows);
            }

            // Prefabs are added after the scene windows, so a scene window with the same ID wins
            // and the prefab copy is destroyed in AddWindow.
            for (int i = 0; i < windowPrefabs.Length; ++i)
            {
                allWindows.Add(InstantiateWindow(windowPrefabs[i]));
            }

            AddWindows(allWindows);
            allWindows.Clear();
        }

        private void AddWindows(List<Window> controllers)
        {
            for (int i = 0; i < controllers.Count; i++)
            {
                // Sorting is skipped per window and done once after the whole batch.
                AddWindow(controllers[i], false);
            }

            SortWindows(AllWindows);
        }

        private void AddWindow(Window window, bool sort = true)
        {
            // A window without an ID is logged and left out; it is not destroyed.
            if (window.ID == null)
            {
                Debug.LogError("Window has no window ID", window);
                return;
            }

            if (windows.ContainsKey(window.ID) == false)
            {
                window.Initialize();
                windows.Add(window.ID, window);
                window.OnShowEvent += DispatchOnWindowShow;
                window.OnHideEvent += DispatchOnWindowHide;
                if (sort)
                {
                    SortWindows(AllWindows);
                }
            }
            else
            {
                if (Application.isEditor)
                {
                    Debug.LogErrorFormat("Window {0} was already in the scene, prefab not instatiated!", window.ID);
                }

                // The duplicate is destroyed in every build; only the log is editor-only.
                Destroy(window.gameObject);
            }
        }

        private void DispatchInitializedEvents()
        {
            foreach (Window window in windows.Values)
            {
                window.DispatchOnWindowInitializedEvent();
            }
        }

        private void DispatchOnWindowShow(IWindow window)
        {
            if (OnShowWindowEvent != null)
            {
                OnShowWindowEvent(window as Window);
            }
        }

        private void DispatchOnWindowHide(IWindow window)
        {
            if (OnHideWindowEvent != null)
            {
                OnHideWindowEvent(window as Window);
            }
        }

        /// <summary> Sorts all windows based on WindowLayer and Window.SiblingIndex </summary>
        public void SortWindows(List<Window> windows)
        {
            // Windows without a layer sort after those with one; two layerless windows keep their
            // current sibling order.
            windows.Sort(WindowHierarchyCompare);

            for (int i = 0; i < windows.Count; i++)
            {
                // Sibling index follows the sorted order, so later entries draw on top in the
                // Canvas.
                windows[i].transform.SetSiblingIndex(i);
            }
        }

        private int WindowHierarchyCompare(Window one, Window other)
        {
            if (one.Layer == null && other.Layer == null) return one.transform.GetSiblingIndex().CompareTo(other.transform.GetSiblingIndex());
            if (one.Layer == null) return 1;
            if (other.Layer == null) return -1;

            return one.Layer.CompareTo(other.Layer);
        }

        private Window InstantiateWindow(Window prefab)
        {
            Window window = Instantiate(prefab);
            window.transform.SetParent(transform, false);
            return window;
        }

        protected virtual void Start()
        {
            if(useStartupWindow)
            {
                for (int i = 0; i < startupWindows.Length; i++)
                {
                    Open(startupWindows[i]);
                }
            }
        }

        /// <summary> Returns the window reference that matches the passed windowId, if there isn't a window with this window-id; null is returned </summary>
        public IWindow GetWindow(WindowID windowId)
        {
            // The null check keeps the dictionary lookup from being called with a null key.
            if (windowId != null && windows.ContainsKey(windowId)) // (Extra null check because WindowId == null throws a MissingReference-exception...)
            {
                return windows[windowId];
            }

            return null;
        }

        /// <summary> Returns the window reference that matches the passed windowId, if there isn't a window with this window-id; null is returned </summary>
        public WindowType GetWindow<WindowType>(WindowID windowId) where WindowType : class, IWindow
        {
            return GetWindow(windowId) as WindowType;
        }

        /// <summary> Tries to find the window of the specific type. If the WindowType is not unique then the first found window will be returned </summary>
        public WindowType GetWindow<WindowType>() where WindowType : class, IWindow
        {
            WindowType returnValue = null;
            foreach (Window window in windows.Values)
            {
                if (window is WindowType)
                {
                    // Debug builds keep scanning to warn on a second match and return the first;
                    // release builds return the first match at once.
                    if (Debug.isDebugBuild)
                    {
                        if (returnValue != null)
                        {
                            Debug.LogWarning("Selected WindowType is not unique", returnValue as UnityEngine.Object);
                            return returnValue;
                        }

                        returnValue = window as WindowType;
                    }
                    else
                    {
                        return window as WindowType;
                    }
                }
            }

            return returnValue;
        }

        /// <summary> Returns all windows that are currently considered open </summary>
        public List<Window> GetOpenWindows()
        {
            var output = new List<Window>();
            foreach (Window window in windows.Values)
            {
                if (window.State == WindowState.Shown)
                {
                    output.Add(window);
                }
            }

            return output;
        }

        private List<Window> FindWindowsToCloseToOpenWindow(Window window)
        {
            var windowsToClose = new List<Window>();

            // A window without a layer never closes others when it opens.
            if (window.Layer == null) { return windowsToClose; }

            foreach (var w in openWindows)
            {
                if (w != window)
                {
                    // Only one window per layer stays open: any other open window in the same
                    // layer is closed.
                    if (w.Layer == window.Layer)
                    {
                        windowsToClose.Add(w);
                    }

                    // Windows on higher layers are closed too, unless either window ignores
                    // history.
                    if (w.Layer != null && w.Layer.Order > window.Layer.Order && w.HistoryMode != HistoryMode.Ignore && window.HistoryMode != HistoryMode.Ignore)
                    {
                        windowsToClose.Add(w);
                    }
                }
            }

            return windowsToClose;
        }

        /// <summary> Returns the window that is currently open part of the given layer; if the value is `null` then there is no window open for this layer </summary>
        public Window GetActiveWindow(WindowLayer layer)
        {
            foreach (Window window in windows.Values)
            {
                if (window.State == WindowState.Shown && window.Layer == layer)
                {
                    return window;
                }
            }

            return null;
        }

        /// <summary> Finds the new focussed window and applies the Focus and Unfocus to the appropriate windows </summary>
        private void UpdateFocussedWindow()
        {
            // The focussed window is the shown, focusable window on the highest layer.
            Window focussedWindow = GetFocussedWindow();

            if (this.focussedWindow != focussedWindow)
            {
                Window oldFocussedWindow = this.focussedWindow;

                // If there is a currently focussed window;try processing the Unfocus action for this window first
                if (this.focussedWindow != null)
                {
                    // Focus moves only after the old window finishes its Unfocus callback, so the
                    // two never hold focus at once.
                    this.focussedWindow.Unfocus(() =>
                    {
                        // Once the window is unfocussed; focus the new window
                        this.focussedWindow = focussedWindow;

                        // If there is  a new window, process the Focus method
                        if (this.focussedWindow != null)
                            this.focussedWindow.Focus();
                    });
                }
                else // Nothing was focussed, focus the new window
                {
                    this.focussedWindow = focussedWindow;

                    // If there is  a new window, process the Focus method
                    if (this.focussedWindow != null)
                        this.focussedWindow.Focus();
                }

                // Raised right away, so when an Unfocus is still running the new value reported
                // can be the old window.
                DispatchOnFocusWindowChangedEvent(oldFocussedWindow, this.focussedWindow);
            }
        }

        private void DispatchOnFocusWindowChangedEvent(Window oldWindow, Window newWindow)
        {
            if (OnFocusWindowChangedEvent != null)
            {
                OnFocusWindowChangedEvent(oldWindow, newWindow);
            }
        }

        #region OpenClose Manager Actions

        /// <summary> Opens specific window based on a windowId </summary>
        public virtual IWindow Open(WindowID windowId, bool goBackInHistory = false)
        {
            if (windowId == null)
            {
                Debug.LogError("Tried to open WindowID null");
                return null;
            }

            IWindow window = GetWindow(windowId);
            if (window != null)
            {
                return Open(window, goBackInHistory);
            }
            return null;
        }

        /// <summary> Opens a specific window </summary>
        public virtual IWindow Open(IWindow iWindow, bool goBackInHistory = false)
        {
            Window window = iWindow as Window;

            // Opening a window that is already open does nothing and returns it.
            if (window == null || openWindows.Contains(window))
            {
                return iWindow;
            }

            OpenWindowInternal(window, goBackInHistory);
            return iWindow;
        }

        private void OpenWindowInternal(Window window, bool goBackInHistory)
        {
            var windowsToClose = FindWindowsToCloseToOpenWindow(window);

            if (windowsToClose.Count > 0)
            {
                // Builds a chain so windows hide one after another, last to first in the built
                // list, and the new window shows only after every hide has finished.
                Action callback = () => { window.Show(UpdateFocussedWindow); };
                for (int i = windowsToClose.Count - 1; i >= 0; i--)
                {
                    Window windowToClose = windowsToClose[i];
                    Action currentAction = callback;
                    callback = () => { windowToClose.Hide(currentAction); };

                    // Bookkeeping is updated at once, while the hides run later through the
                    // callback chain.
                    openWindows.Remove(windowToClose);

                    // A same-layer window stays in history unless the opening window uses
                    // IgnoreInLayer; windows on other layers are always removed from history.
                    if (window.Layer == windowToClose.Layer)
                    {
                        if (window.HistoryMode == HistoryMode.IgnoreInLayer)
                        {
                            historyStack.RemoveLast(windowToClose);
                        }
                    }
                    else
                    {
                        historyStack.RemoveLast(windowToClose);
                    }
                }

                openWindows.Add(window);
                if (window.HistoryMode != HistoryMode.Ignore)
                {
                    historyStack.Push(window, goBackInHistory);
                }

                callback();
            }
            else
            {
                openWindows.Add(window);
                if (window.HistoryMode != HistoryMode.Ignore)
                {
                    historyStack.Push(window, goBackInHistory );
                }
                window.Show(UpdateFocussedWindow);
            }
        }

        /// <summary> Closes the Window by windowId </summary>
        public virtual IWindow Close(WindowID windowId, bool openPrevious = false)
        {
            IWindow window = GetWindow(windowId);
            if (window != null)
            {
                return Close(window, openPrevious);
            }
            return null;
        }

        /// <summary> Closes a specific window </summary>
        public virtual IWindow Close(IWindow iWindow, bool openPrevious = false)
        {
            Window window = iWindow as Window;

            if (window == null || !openWindows.Contains(window))
            {
                return iWindow;
            }

            openWindows.Remove(window);
            historyStack.RemoveLast(window);

            Window nextWindow;
            // Without openPrevious, or with an empty history, the closed window is returned as the
            // next window and nothing else is opened.
            if (!openPrevious || historyStack.Peek() == null)
                nextWindow = window;
            else
                nextWindow = historyStack.Peek();

            Action action = () =>
            {
                // The previous window is opened only after the hide completes.
                if (nextWindow != window)
                    Open(nextWindow);

                UpdateFocussedWindow();
            };

            window.Hide(action);
            return nextWindow;
        }

        /// <summary> Closes the last window that was opened and opens the previous open window in the stack </summary>
        public IWindow NavigateBack()
        {
            // Remove the windows that are no longer open from the top of the stack
            while (historyStack.Peek() != null && !openWindows.Contains(historyStack.Peek()))
            {
                historyStack.RemoveLast(historyStack.Peek());
            }

            // Close the history peek
            if (historyStack.Peek() == null)
            {
                Debug.LogWarning("Tried to close the last window while the history is empty");
                return null;
            }

            // openPrevious reopens the window now on top of history after the close.
            return Close(historyStack.Peek(), openPrevious: true);
        }

        /// <summary>
        /// Removes the last occurance of the specified item in the list
        /// </summary>
        static bool RemoveLast<T>(List<T> list, T item) where T : class
        {
            // Starting from the end, find the last occurance of the item and remove that
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i] == item)
                {
                    list.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// See which window is focussed by looping the layers in order and finding the first window that is shown
        /// </summary>
        /// <returns></returns>
        private Window GetFocussedWindow()
        {
            // Walks layers from the last enum value down, so the highest layer wins focus.
            for (int i = Enum<WindowLayer>.Values.Count - 1; i >= 0; --i)
            {
                var window = GetActiveWindow(Enum<WindowLayer>.Values[i]);
                if (window != null && window.CanHaveFocus)
                {
                    return window;
                }
            }

            return null;
        }

        /// <summary> Get all the windows of a specific type, this operation isn't performant so don't use this for anything realtime or high-performance </summary>
        public List<WindowType> GetWindowsOfType<WindowType>(WindowLayer windowLayer = null) where WindowType : class, IWindow
        {
            var controllers = new List<WindowType>();

            foreach (Window window in windows.Values)
            {
                if (windowLayer != null && window.Layer != windowLayer)
                    continue;

                if (window is WindowType)
                {
                    controllers.Add((window as WindowType));
                }
            }

            return controllers;
        }

        /// <summary>
        /// Close all the windows currently in the stack that belong to the specified group
        /// </summary>
        public void CloseGroup(WindowGroup group)
        {
            if (group == null)
            {
                Debug.LogWarning("Tried to close null-group");
                return;
            }

            // Each window of the group found in history is closed if open, otherwise just removed
            // from history.
            var windows = historyStack.PeekGroup(group);
            for (int i = 0; i < windows.Count; i++)
            {
                if (openWindows.Contains(windows[i]))
                {
                    Close(windows[i]);
                }
                else
                {
                    historyStack.RemoveLast(windows[i]);
                }
            }

            // Reopens whatever is then on top of history.
            Open(historyStack.Peek());
        }
        #endregion

        private void Update()
        {
            // Escape is the Android back key; the press goes only to the focussed window.
            if (allowBackButton && Input.GetKeyUp(KeyCode.Escape))
            {
                if (focussedWindow != null)
                {
                    focussedWindow.DispatchOnBackPressedEvent();
                }
            }
        }

        public void SetAllowBackButton(bool value)
        {
            allowBackButton = value;
        }
    }
}
