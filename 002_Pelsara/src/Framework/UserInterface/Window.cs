/*
 * Drives a UI window's lifecycle on a Unity GameObject. Show activates the object and its
 * ancestors, fires show events, runs the optional animation and then marks the window shown; Hide
 * does the reverse and deactivates the object last. Each stage goes both to C# event subscribers
 * and to child components implementing the matching interface, whose arrays are cached after the
 * first lookup unless dynamicChildContent is set. A public coarse state and a finer internal state
 * track progress; the internal one guards repeated Show or Hide calls and backs the wait
 * coroutines and one-shot callbacks. Open, Close and back navigation are handed to the window
 * service.
 */
using System;
using Pelsara.Framework.Core.Validation;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using Pelsara.Framework.Utilities;

using UnityEngine;
using UnityEngine.Serialization;

using TMPro;

namespace Pelsara.Framework.UserInterface
{
	using System.Collections;
	
	public class Window : MonoBehaviour, IWindow, IComparable<Window>
	{
		#region Events
		
		public event Action<IWindow> OnShowEvent;
		public event Action<IWindow> OnShownEvent;
		public event Action<IWindow> OnHideEvent;
		public event Action<IWindow> OnHiddenEvent;
		public event Action<IWindow> OnFocusEvent;
		public event Action<IWindow> OnUnfocusEvent;
		public event Action<IWindow> OnInitializeEvent;
		
		/// <summary>
		/// One-shot events: each is invoked by its dispatch method and then set to null, so a
		/// callback added through the WaitFor overloads runs at most once.
		/// </summary>
		private event Action OnNextShownEvent;
		private event Action OnNextHiddenEvent;
		private event Action OnNextFocusEvent;
		
		#endregion Events
		
		#region Editor Variables
		
		/// <summary> Parameters for when validation goes wrong </summary>
		[SerializeField]
		protected ValidationMessages		validationMessages;
		
		[SerializeField]
		[WindowIDEditorOptions(CanShowAsReference = false)]
		private WindowID					id;
		
		/// <summary>
		/// When true, Initialize caches nothing and every dispatch re-queries the children, so
		/// components added after initialization still receive window events.
		/// </summary>
		[SerializeField]
		[TooltipAttribute("True if you create new children who implement interface events")]
		protected bool						dynamicChildContent;
		
		/// <summary> If true this window can have focus notifications </summary>
		[SerializeField]
		[FormerlySerializedAs("canHaveFocus")]
		private bool						canHaveFocus = true;
		
		[SerializeField]
		[EnumEditorOptions(ShowFindReferencesButton = false, ShowAddButton = false)]
		protected WindowLayer				layer;
		
		/// <summary>
		/// Passed as the include-inactive flag when child interface implementations are collected.
		/// </summary>
		[SerializeField]
		private bool						dispatchInterfaceMethodsToInactiveObjects = true;

		[SerializeField]
		[EnumEditorOptions(ShowFindReferencesButton = false, ShowAddButton = false)]
		private WindowGroup					group;
		
		/// <summary> If true nested windows will be supported </summary>
		[SerializeField]
		private bool						supportNestedWindows = true;

		#endregion Editor Variables
		
		#region Public methods

		public WindowID ID
		{
			get { return id; }
			set { id = value; }
		}
		/// <summary>
		/// Finer-grained progress than state; Show and Hide compare it by enum order to skip calls
		/// that are already in progress or done.
		/// </summary>
		private WindowStateInternal windowStateInternal;
		private WindowState state;
		
		public WindowLayer Layer
		{
			get { return layer; }
		}
		
		public WindowGroup Group
		{
			get { return group; }
		}

		public bool CanHaveFocus
		{
			get { return canHaveFocus; }
		}
		
		public WindowState State
		{
			get { return state; }
		}
		/// <summary>
		/// Falls back to Ignore when no layer is assigned.
		/// </summary>
		public virtual HistoryMode HistoryMode
		{
			get
			{
				if (layer == null)
				{
					return HistoryMode.Ignore;
				}

				return layer.HistoryMode;
			}
		}

		
		/// <summary>
		/// Initialize
		/// </summary>
		public virtual void Initialize()
		{
			// Only without dynamic content are the interface arrays, animation controller, canvas
			// order and listeners set up here; with it the animation controller stays null, so
			// Show and Hide skip animation, and each dispatch fetches children itself.
			if (!dynamicChildContent)
			{
				onInitializeInterfaceImplementation = GetInterfaceImplementations<IOnWindowInitialized>();
				onShowInterfaceImplementation = GetInterfaceImplementations<IOnWindowShow>();
				onShownInterfaceImplementation = GetInterfaceImplementations<IOnWindowShown>();
				onHideInterfaceImplementation = GetInterfaceImplementations<IOnWindowHide>();
				onHiddenInterfaceImplementation = GetInterfaceImplementations<IOnWindowHidden>();
				onFocusInterfaceImplementation = GetInterfaceImplementations<IOnWindowFocus>();
				onUnfocusInterfaceImplementation = GetInterfaceImplementations<IOnWindowUnfocus>();

				animationController = GetComponent<WidgetAnimationController>();

				SetCanvasSortOrder();

				RegisterListeners();
			}
		}
		
		/// <summary>
		/// Clearing the caches makes each dispatch method re-query its children on its next call.
		/// </summary>
		public void ReloadInterfaceImplementations()
		{
			onInitializeInterfaceImplementation = null;
			onShowInterfaceImplementation = null;
			onShownInterfaceImplementation = null;
			onHideInterfaceImplementation = null;
			onHiddenInterfaceImplementation = null;
			onFocusInterfaceImplementation = null;
			onUnfocusInterfaceImplementation = null;
		}
		
		private void SetCanvasSortOrder()
		{
			if (layer != null)
			{
				Canvas canvas = GetComponent<Canvas>();

				if (canvas != null)
				{
					// overrideSorting lets this canvas use the layer's order instead of its
					// parent's; a layer with Order 10 gives sortingOrder 10.
					canvas.overrideSorting = true;
					canvas.sortingOrder = layer.Order;
				}
			}
		}

		private void RegisterListeners()
		{
			// true includes inactive children, so listeners on hidden parts of the window still
			// register.
			var listeners = GetComponentsInChildren<IWindowEventListener>(true);
			
			foreach (var each in listeners)
			{
				each.RegisterEvents(this);
			}
		}

		protected ServiceReference<IWindowService> windowService;
		
		public void Show(Action callback = null)
		{
			// Ignores the call when the internal state is at or after Showing in enum order, so a
			// second Show does not re-fire events.
			if (windowStateInternal >= WindowStateInternal.Showing)
			{
				return;
			}
			
			windowStateInternal = WindowStateInternal.Showing;
			
			ShowSelf(delegate
			{
				AfterShowSelf(callback);
			});
		}
		
		/// <summary>
		/// Runs after activation so show handlers see active objects. If the animation controller
		/// does not wait for completion, the caller's callback runs at once, before the window
		/// reaches Shown; otherwise it runs when the animation ends.
		/// </summary>
		private void AfterShowSelf(Action callback)
		{
			DispatchOnShowEvent();

			if (animationController != null)
			{
				if (animationController.WaitForCompletion)
				{
					animationController.Show(delegate
					{
						ShowAnimationCallback(callback);
					});
				}
				else
				{
					animationController.Show(delegate
					{
						ShowAnimationCallback(null);
					});
					
					if (callback != null)
					{
						callback();
					}
				}
			}
			else
			{
				ShowAnimationCallback(callback);
			}
		}

		protected virtual void ShowSelf(Action callback)
		{
			// Ancestors are activated too because an inactive parent would keep this object
			// inactive in the hierarchy.
			gameObject.SetActive(true);
			
			// It is possible that windows are grouped and a parent object is deactivated
			for (Transform parent = transform.parent; parent != null; parent = parent.parent)
			{
				parent.gameObject.SetActive(true);
			}
			
			callback();
		}
		
		private void ShowAnimationCallback(Action callback)
		{
			// Both state fields are set before dispatching so Shown handlers and queued
			// WaitForShown callbacks see the window as shown.
			windowStateInternal = WindowStateInternal.Shown;
			state = WindowState.Shown;
			
			DispatchOnShownEvent();
			DispatchOnNextShownEvent();
			
			if (callback != null)
			{
				callback();
			}
		}
		
		public void Focus(Action callback = null)
		{
			// Sets focus without the guard Show uses, and forces the public state to Shown.
			state = WindowState.Shown;
			windowStateInternal = WindowStateInternal.Focussed;
			
			FocusSelf();
			DispatchOnFocusEvent();
			DispatchOnNextFocusEvent();
			
			if (callback != null)
			{
				callback();
			}
		}
		
		protected virtual void FocusSelf()
		{
		}
		
		[ContextMenu("Unfocus")]
		public void Unfocus(Action callback = null)
		{
			// Unfocus leaves both state fields untouched; only the hook and events run.
			UnfocusSelf();
			DispatchOnUnfocusEvent();
			
			if (callback != null)
			{
				callback();
			}
		}
		
		protected virtual void UnfocusSelf()
		{
		}
	
		[ContextMenu("Hide")]
		public void Hide(Action callback = null)
		{
			// Skips when the internal state is at or before Hiding in enum order.
			if (windowStateInternal <= WindowStateInternal.Hiding)
			{
				return;
			}
			
			windowStateInternal = WindowStateInternal.Hiding;
			
			DispatchOnHideEvent();

			if (animationController != null)
			{
				if (animationController.WaitForCompletion)
				{
					// false requests an animated hide; HideInstantly passes true.
					animationController.Hide(false, delegate
					{
						HideAnimationCallback(callback);
					});
				}
				else
				{
					animationController.Hide(false, delegate
					{
						HideAnimationCallback(null);
					});
					
					if (callback != null)
					{
						callback();
					}
				}
			}
			else
			{
				HideAnimationCallback(callback);
			}
		}
		
		/// <summary>
		/// Deactivates the object and snaps the animation to hidden without changing either state
		/// field or firing hide events.
		/// </summary>
		protected virtual void HideInstantly()
		{
			HideSelf(null);

			if (animationController != null)
			{
				animationController.Hide(true);
			}
		}
		
		private void HideAnimationCallback(Action callback)
		{
			state = WindowState.Hidden;
			windowStateInternal = WindowStateInternal.Hidden;
			
			// Hidden events fire while the object is still active; HideSelf deactivates it only
			// afterwards.
			DispatchOnHiddenEvent();
			DispatchOnNextHiddenEvent();
			
			HideSelf(callback);
		}
		
		protected virtual void HideSelf(Action callback)
		{
			gameObject.SetActive(false);
			
			if (callback != null)
			{
				callback();
			}
		}

		#endregion Public methods
		
		#region Window events
		
		/// <summary>
		/// Notifies subscribers and initializers, then hides instantly, so a window ends
		/// initialization deactivated.
		/// </summary>
		public virtual void DispatchOnWindowInitializedEvent()
		{
			if (OnInitializeEvent != null)
			{
				OnInitializeEvent(this);
			}
			
			// The cached array is reused unless it was never filled or dynamic content forces a
			// fresh lookup; the same pattern repeats in each dispatch method below.
			if (onInitializeInterfaceImplementation == null || dynamicChildContent)
			{
				onInitializeInterfaceImplementation = GetInterfaceImplementations<IOnWindowInitialized>();
			}
			
			foreach (var windowInterface in onInitializeInterfaceImplementation)
			{
				windowInterface.OnWindowInitialized(this);
			}
			
			HideInstantly();
		}
		
		
		protected virtual void DispatchOnShowEvent()
		{
			if (OnShowEvent != null)
			{
				OnShowEvent(this);
			}
			
			if (onShowInterfaceImplementation == null || dynamicChildContent)
			{
				onShowInterfaceImplementation = GetInterfaceImplementations<IOnWindowShow>();
			}
			
			foreach (var windowInterface in onShowInterfaceImplementation)
			{
				windowInterface.OnWindowShow();
			}
		}
			
		protected virtual void DispatchOnShownEvent()
		{
			if (OnShownEvent != null)
			{
				OnShownEvent(this);
			}
			
			if (onShownInterfaceImplementation == null || dynamicChildContent)
			{
				onShownInterfaceImplementation = GetInterfaceImplementations<IOnWindowShown>();
			}
			
			foreach (var windowInterface in onShownInterfaceImplementation)
			{
				windowInterface.OnWindowShown();
			}
		}

		protected virtual void DispatchOnNextShownEvent()
		{
			if (OnNextShownEvent != null)
			{
				OnNextShownEvent();
			}
			
			// Cleared after invocation so queued callbacks fire only for the next shown
			// transition.
			OnNextShownEvent = null;
		}
		
		protected virtual void DispatchOnHideEvent()
		{
			if (OnHideEvent != null)
			{
				OnHideEvent(this);
			}
			
			if (onHideInterfaceImplementation == null || dynamicChildContent)
			{
				onHideInterfaceImplementation = GetInterfaceImplementations<IOnWindowHide>();
			}
			
			foreach (var windowInterface in onHideInterfaceImplementation)
			{
				windowInterface.OnWindowHide();
			}
		}
		
		protected virtual void DispatchOnHiddenEvent()
		{
			
			if (OnHiddenEvent != null)
			{
				OnHiddenEvent(this);
			}
			
			if (onHiddenInterfaceImplementation == null || dynamicChildContent)
			{
				onHiddenInterfaceImplementation = GetInterfaceImplementations<IOnWindowHidden>();
			}
			
			foreach (var windowInterface in onHiddenInterfaceImplementation)
			{
				windowInterface.OnWindowHidden();
			}
		}
		
		protected virtual void DispatchOnNextHiddenEvent()
		{
			if (OnNextHiddenEvent != null)
			{
				OnNextHiddenEvent();
			}
			
			OnNextHiddenEvent = null;
		}
		
		protected virtual void DispatchOnFocusEvent()
		{
			if (OnFocusEvent != null)
			{
				OnFocusEvent(this);
			}
			
			if (onFocusInterfaceImplementation == null || dynamicChildContent)
			{
				onFocusInterfaceImplementation = GetInterfaceImplementations<IOnWindowFocus>();
			}
			
			foreach (var windowInterface in onFocusInterfaceImplementation)
			{
				windowInterface.OnWindowFocus();
			}
		}
		
		protected virtual void DispatchOnNextFocusEvent()
		{
			if (OnNextFocusEvent != null)
			{
				OnNextFocusEvent();
			}
			
			OnNextFocusEvent = null;
		}
		
		protected virtual void DispatchOnUnfocusEvent()
		{
			if (OnUnfocusEvent != null)
			{
				OnUnfocusEvent(this);
			}
			
			if (onUnfocusInterfaceImplementation == null || dynamicChildContent)
			{
				onUnfocusInterfaceImplementation = GetInterfaceImplementations<IOnWindowUnfocus>();
			}
			
			foreach (var windowInterface in onUnfocusInterfaceImplementation)
			{
				windowInterface.OnWindowUnfocus();
			}
		}
		
		#endregion
		
		#region Internal interface implementations
		
		/// <summary>
		/// With nested-window support the lookup goes through the GetComponentsInChildrenWithLimit
		/// extension with Window as the limit type; otherwise it is Unity's plain
		/// GetComponentsInChildren. Either way the inactive flag comes from
		/// dispatchInterfaceMethodsToInactiveObjects.
		/// </summary>
		protected T[] GetInterfaceImplementations<T>()
		{
			T[] components;
			
			if (supportNestedWindows)
			{
				components = this.GetComponentsInChildrenWithLimit<T, Window>(dispatchInterfaceMethodsToInactiveObjects);
			}
			else
			{
				components = GetComponentsInChildren<T>(dispatchInterfaceMethodsToInactiveObjects);
			}
			
			return components;
		}
		
		private IOnWindowInitialized[] onInitializeInterfaceImplementation;
		private IOnWindowShow[] onShowInterfaceImplementation;
		private IOnWindowShown[] onShownInterfaceImplementation;
		private IOnWindowHide[] onHideInterfaceImplementation;
		private IOnWindowHidden[] onHiddenInterfaceImplementation;
		private IOnWindowFocus[] onFocusInterfaceImplementation;
		private IOnWindowUnfocus[] onUnfocusInterfaceImplementation;
		
		#endregion
	
	#region Validation
	
		protected virtual void OnValidate()
		{
			// Keeps the layer in step with the ID's default whenever both exist, appending a
			// validation message on each change.
			if (id != null && id.DefaultWindowLayer != null && layer != id.DefaultWindowLayer)
			{
				layer = id.DefaultWindowLayer;

				validationMessages += "Automatically set layer to WindowID default layer " + layer;
			}
		}
		
	#endregion Validation
	
		#region Navigation

		public IWindow Open()
		{
			// When the service is not ready the open is queued until it reaches Ready; this is
			// returned at once in both cases, so the window may not be open yet.
			if (!windowService.IsReady)
			{
				windowService.WaitForInstance(delegate (IWindowService instance)
				{
					instance.Open(this, false);
				}, ServiceInstanceState.Ready);
			}
			else
			{
				windowService.Reference.Open(this, false);
			}
			
			return this;
		}

		public IWindow Close(bool openPrevious = false)
		{
			// Same deferral as Open; openPrevious is captured and passed through when the service
			// becomes ready.
			if (!windowService.IsReady)
			{
				windowService.WaitForInstance(delegate (IWindowService instance)
				{
					instance.Close(this, openPrevious);
				}, ServiceInstanceState.Ready);
			}
			else
			{
				windowService.Reference.Close(this, openPrevious);
			}

			return this;
		}

		public virtual void DispatchOnBackPressedEvent()
		{
			// Only the last listener found handles back; with none, the window falls back to
			// navigating back through the service.
			var backPressedListeners = this.GetComponentsInChildrenWithLimit<IOnWindowBackPressed, Window>(false);

			if (backPressedListeners.Length == 0)
			{
				BackButtonPressed();
			}
			else
			{
				var lastListener = backPressedListeners[backPressedListeners.Length - 1];
				lastListener.OnWindowBackPressed();
			}
		}

		protected virtual void BackButtonPressed()
		{
			// Uses the service reference directly, without the readiness check that Open and Close
			// make.
			windowService.Reference.NavigateBack();
		}

		#endregion Navigation
		
		#region Coroutine
		
		public IEnumerator WaitForShow()
		{
			// Completes as soon as showing begins, unlike WaitForShown, which waits for Shown or
			// Focussed.
			while (windowStateInternal != WindowStateInternal.Showing && windowStateInternal != WindowStateInternal.Shown && windowStateInternal != WindowStateInternal.Focussed)
			{
				yield return null;
			}
		}
		
		public IEnumerator WaitForShown()
		{
			while (windowStateInternal != WindowStateInternal.Shown && windowStateInternal != WindowStateInternal.Focussed)
			{
				yield return null;
			}
		}
		
		public IEnumerator WaitForHidden()
		{
			return WaitForState(WindowStateInternal.Hidden);
		}
		
		public IEnumerator WaitForFocus()
		{
			return WaitForState(WindowStateInternal.Focussed);
		}
		
		private IEnumerator WaitForState(WindowStateInternal state)
		{
			// Yields one frame per check until the internal state equals the target exactly.
			while (windowStateInternal != state)
			{
				yield return null;
			}
		}
		
		#region Action
		
		public void WaitForShown(Action callback)
		{
			// Logs the internal state on every call; the callback then runs at once if shown or
			// focussed, or is queued on the one-shot shown event.
			Debug.Log(windowStateInternal);
			
			if (windowStateInternal == WindowStateInternal.Shown || windowStateInternal == WindowStateInternal.Focussed)
			{
				callback();
				
				return;
			}
			
			OnNextShownEvent += callback;
		}
		
		public void WaitForHidden(Action callback)
		{
			if (windowStateInternal == WindowStateInternal.Hidden)
			{
				callback();
				
				return;
			}
			
			// Queued callbacks run from HideAnimationCallback, before the object is deactivated.
			OnNextHiddenEvent += callback;
		}
		
		public void WaitForFocus(Action callback)
		{
			if (windowStateInternal == WindowStateInternal.Focussed)
			{
				callback();
				
				return;
			}
			
			OnNextFocusEvent += callback;
		}
		
		#endregion Action
		
		#endregion Coroutine
		
		#region IComparable
		
		int IComparable<Window>.CompareTo(Window other)
		{
			// A window without a layer sorts after one with a layer and ties with another
			// layerless window; two layered windows defer to the layers' own comparison. Sorting
			// [no layer, layer A] gives [layer A, no layer].
			if (layer == null && other.layer == null)
			{
				return 0;
			}
			
			if (layer == null)
			{
				return 1;
			}
			
			if (other.layer == null)
			{
				return -1;
			}
			
			return layer.CompareTo(other.Layer);
		}
		
		#endregion
		
		/// <summary>
		/// Stays null unless Initialize finds the component on this object; the show and hide paths
		/// check for null and skip animation.
		/// </summary>
		private WidgetAnimationController		animationController;
		
	}
}
