using UnityEngine;

namespace Pelsara.Framework.UserInterface
{
	/// <summary>
	/// Base of a self-contained piece of a window's content, which reacts to the window's events
	/// through the IOnWindow interfaces it implements.
	/// </summary>
	public abstract class GUIWidget : MonoBehaviour
	{
	}
}
