/*
 * Window state enums, plus interaction and search scope options. The public WindowState reuses the
 * WindowStateInternal values -2, 0 and 2, so integer casts between the two match.
 */
using UnityEngine;

namespace Pelsara.Framework.UserInterface
{
	public enum WindowState
	{
		Hidden = -2,
		Initial = 0,
		Shown = 2
	}

	public enum WindowStateInternal
	{
		Hidden = -2,
		Hiding = -1,
		Initial = 0,
		Showing = 1,
		Shown = 2,
		Focussed = 3
	}

	public enum InteractibleWhen
	{
		Focussed,
		Shown,
		Always
	}

	public enum WindowSearchScope
	{
		None,
		InChildren,
		InScene
	}
}
