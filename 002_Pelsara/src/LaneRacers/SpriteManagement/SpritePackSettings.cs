/*
 * Stores per-folder sprite packing options in a ScriptableObject asset, with each folder
 * identified by a GUID string. FolderSettings records whether mipmaps are allowed and whether
 * textures are forced to sprites, which defaults to true. SpritePackSettings adds, finds and
 * removes entries in its serialized list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.SpriteManagement
{
	[System.Serializable]
	public class FolderSettings
	{
		public string FolderGuid;
		public bool AllowMipMaps;
		public bool ForceTextureToSprite = true;

		public FolderSettings(string folderGuid)
		{
			FolderGuid = folderGuid;
		}
	}

	public class SpritePackSettings : ScriptableObject
	{
		[SerializeField]
		private List<FolderSettings> packingFolders;
		public List<FolderSettings> PackingFolders
		{
			get
			{
				return packingFolders;
			}
		}

		/// <summary>
		/// Appends a new entry without looking for an existing one, and returns it.
		/// </summary>
		public FolderSettings AddFolder(string guid)
		{
			FolderSettings stuffIWantYouToReturn = new FolderSettings(guid);
			packingFolders.Add(stuffIWantYouToReturn);
			return stuffIWantYouToReturn;
		}

		/// <summary>
		/// Linear search with ordinal string equality. The first match wins if a guid appears
		/// twice, and null is returned when none matches.
		/// </summary>
		public FolderSettings GetFolderSettings(string guid)
		{
			for (int i = 0; i < packingFolders.Count; i++)
			{
				if (packingFolders[i].FolderGuid.Equals(guid))
				{
					return packingFolders[i];
				}
			}

			return null;
		}

		/// <summary>
		/// FolderSettings doesn't override Equals, so this removes the exact instance passed in.
		/// </summary>
		public void RemoveFolder(FolderSettings folderSettings)
		{
			packingFolders.Remove(folderSettings);
		}
	}
}
