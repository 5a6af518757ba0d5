/*
 * Window IDs that also carry a navigation icon and a localization key for their display name, plus
 * an asset type that holds the set of these IDs as an Enum.
 */
using Pelsara.Framework.Enums;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.UI.Windows
{
	public class NavigationWindowID : WindowID
	{
		[SerializeField]
		private Sprite iconSprite;

		[SerializeField]
		[LocalizationKey]
		private string windowName;

		public Sprite IconSprite
		{
			get { return iconSprite; }
		}

		public string WindowName
		{
			get
			{
				// A new key is built and localized on each read, and the result is not cached.
				var localizedWindowName = new LocalizationKey(windowName);
				return localizedWindowName.Localized;
			}
		}
	}



	[CreateAssetMenu(menuName = "Database/NavigationWindowIDs", fileName = "NavigationWindowIDs")]
	public class NavigationWindowIDs : Enum<NavigationWindowID> 
	{
	}
}
