/*
 * Contract for a UI window with show, hide, focus and initialize events, plus open and close calls
 * that return an IWindow, and its state, layer and id. Waits exist as coroutine enumerators and,
 * except for show, as callback overloads.
 */
using System;
using System.Collections;

namespace Pelsara.Framework.UserInterface
{
	public interface IWindow
	{
		event Action<IWindow> OnShowEvent;
		event Action<IWindow> OnShownEvent;
		event Action<IWindow> OnHideEvent;
		event Action<IWindow> OnHiddenEvent;
		event Action<IWindow> OnFocusEvent;
		event Action<IWindow> OnUnfocusEvent;
		event Action<IWindow> OnInitializeEvent; 

		IWindow Open();

		IWindow Close(bool openPrevious = false);

		WindowState State { get; }
		WindowLayer Layer { get; }
		WindowID ID { get; }

		IEnumerator WaitForShow();
		IEnumerator WaitForShown();
		IEnumerator WaitForHidden();
		IEnumerator WaitForFocus();

		void WaitForShown(Action callback);
		void WaitForHidden(Action callback);
		void WaitForFocus(Action callback);
	}
}
