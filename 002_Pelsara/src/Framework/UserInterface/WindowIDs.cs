/*
 * Asset type that holds the window ID items and one serialized switch, read statically as
 * AutoGenerateIDs.
 */
namespace Pelsara.Framework.UserInterface
{
	using Pelsara.Framework.Enums;
	using UnityEngine;

	[CreateAssetMenu(menuName = "GUI/WindowIDs", fileName = "WindowIDs")]
	public class WindowIDs : Enum<WindowID>
	{
		#region Serialized Fields

		[SerializeField]
		private bool autoGenerateIDs = true;

		#endregion

		#region Properties

		public static bool AutoGenerateIDs
		{
			get
			{
				var values = Enum<WindowID>.Values as WindowIDs;

				// Returns false when no collection is loaded or it is not a WindowIDs asset,
				// because as yields null in both cases.
				if (values == null)
				{
					return false;
				}

				return values.autoGenerateIDs;
			}
		}

		#endregion
	}
}
