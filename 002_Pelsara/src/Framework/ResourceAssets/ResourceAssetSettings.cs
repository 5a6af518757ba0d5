/*
 * Stores per-folder flags and a list of ignored extensions in a singleton ScriptableObject and
 * matches asset paths against them. Folders are keyed by the text before an asset path's last '/',
 * so each lookup here expects a path containing '/'.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelsara.Framework.ResourceAssets.Utils;
using UnityEngine;

namespace Pelsara.Framework.ResourceAssets
{
	public class ResourceAssetSettings : SingletonScriptableObject<ResourceAssetSettings>
	{
		[Serializable]
		public class FolderData
		{
			public string FullFolderPath;
			public bool Ignored = true;
		}

		[SerializeField] private List<FolderData> folders = new List<FolderData>();
		[SerializeField] private List<string> ignoredExtensions = new List<string>();

		internal static void AddFolderFromAssetPath(string fullAssetPath)
		{
			// Example: "Assets/Resources/UI/icon.png" gives "Assets/Resources/UI", which is added
			// once with Ignored false; an existing entry is left unchanged.
			var parentAssetPath = fullAssetPath.Substring(0, fullAssetPath.LastIndexOf('/'));

			var folderData = Instance.folders.FirstOrDefault(data => string.Equals(data.FullFolderPath, parentAssetPath));
			if (folderData != null)
			{
				return;
			}
			Instance.folders.Add(new FolderData{FullFolderPath = parentAssetPath, Ignored = false});
		}

		public static FolderData GetFolder(string assetPath)
		{
			assetPath = assetPath.Substring(0, assetPath.LastIndexOf('/'));
			// Exact match on the parent folder; returns null when the folder was never added.
			return Instance.folders.FirstOrDefault(folderData => string.Equals( folderData.FullFolderPath, assetPath));
		}

		public static bool IsExtensionIgnored(string assetPath)
		{
			foreach (var ignoredExtensions in Instance.ignoredExtensions)
			{
				// Matches the text anywhere in the path, not only at its end.
				if (assetPath.Contains(ignoredExtensions))
				{
					return true;
				}
			}
			return false;
		}
	}
}
