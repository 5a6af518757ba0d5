namespace Pelsara.Framework.UserInterface
{
	using Pelsara.Framework.Enums;
	using UnityEngine;

	/// <summary>
	/// This enum manages a list of window layers.
	/// </summary>
	[CreateAssetMenu(menuName = "GUI/Layers", fileName = "WindowLayers")]
	public class WindowLayers : Enum<WindowLayer>
	{
	}
}
