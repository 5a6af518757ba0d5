using UnityEngine;

namespace Pelsara.Framework.Attributes
{
	/// <summary>
	/// Keeps a serialized field out of the inspector; unlike HideInInspector it also hides the
	/// field from the framework's custom drawers. It has no effect at run time.
	/// </summary>
	public class HideAttribute : PropertyAttribute
	{
	}
}
