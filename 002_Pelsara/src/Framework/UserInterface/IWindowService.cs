using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Framework.UserInterface
{
	public interface IWindowService
	{
		/// <summary>
		/// goBackInHistory marks the open as a move back through history, not a new history entry.
		/// </summary>
		IWindow Open(WindowID windowId, bool goBackInHistory = false);

		IWindow Close(WindowID windowId, bool openPrevious = false);

		IWindow Open(IWindow window, bool goBackInHistory = false);

		IWindow Close(IWindow window, bool openPrevious = false);

		void CloseGroup(WindowGroup group);

		IWindow GetWindow(WindowID windowId);

		WindowType GetWindow<WindowType>(WindowID windowId) where WindowType : class, IWindow;

		WindowType GetWindow<WindowType>() where WindowType : class, IWindow;

		IWindow FocussedWindow { get; }

		Camera UICamera { get; }

		/// <summary>
		/// A null windowLayer is the default, and lets this search cover windows of every layer.
		/// </summary>
		List<T> GetWindowsOfType<T>(WindowLayer windowLayer = null) where T : class, IWindow;

		event Action<IWindow>			OnShowWindowEvent;
		event Action<IWindow>			OnHideWindowEvent;
		/// <summary>
		/// Passes the window that lost focus and the window that gained it.
		/// </summary>
		event Action<IWindow, IWindow>	OnFocusWindowChangedEvent;
		
		//Allow or not totally disable the back hardware button for the current focused window
		void SetAllowBackButton(bool value);
		
		//Navigate back on demand (if the current window allows)
		IWindow NavigateBack();
	}
}
