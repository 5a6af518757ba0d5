/*
 * Declares WindowGroup items and a WindowGroups asset over them, creatable from the GUI menu.
 */
using UnityEngine;

using Pelsara.Framework.Enums;

namespace Pelsara.Framework.UserInterface
{
	public class WindowGroup : EnumItem
	{
	}
	
	[CreateAssetMenu(menuName = "GUI/WindowGroups", fileName = "WindowGroups")]
	public class WindowGroups : Enum<WindowGroup>
	{
	}

}
