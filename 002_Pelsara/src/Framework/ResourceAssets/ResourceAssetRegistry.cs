/*
 * Keeps the known Resources assets in one serialized ScriptableObject and maps a GUID to its
 * entry. Each entry stores the GUID, the file path, the extension-less path used for
 * Resources.Load, and a file name taken from the path. HasAssetEntry reads the singleton Instance,
 * so the registry asset must be loadable from Resources before any lookup.
 */
using System;
using System.Linq;
using Pelsara.Framework.ResourceAssets.Utils;
using UnityEngine;

namespace Pelsara.Framework.ResourceAssets
{
	public class ResourceAssetRegistry : SingletonScriptableObject<ResourceAssetRegistry>
	{
		[SerializeField] private ResourceAssetRegistryEntry[] registryEntries = new ResourceAssetRegistryEntry[0];

		public ResourceAssetRegistryEntry[] RegistryEntries
		{
			get { return registryEntries; }
		}

		public static bool HasAssetEntry(string targetAssetGuid, out ResourceAssetRegistryEntry registryEntry)
		{
			// A null or empty GUID returns false without touching Instance, so the registry is not
			// loaded for it.
			if (string.IsNullOrEmpty(targetAssetGuid))
			{
				registryEntry = null;
				return false;
			}

			var entries = Instance.registryEntries;
		
			// Linear scan with ordinal string comparison; if GUIDs repeat, the first matching
			// entry wins.
			for (int i = 0; i < entries.Length; i++)
			{
				var entry = entries[i];
				if (string.Equals(entry.Guid, targetAssetGuid))
				{
					registryEntry = entry;
					return true;
				}
			}

			registryEntry = null;
			return false;
		}

		/// <summary>
		/// Should be called from only editor
		/// </summary>
		/// <returns>The entry.</returns>
		private ResourceAssetRegistryEntry CreateEntry()
		{
			var entry = new ResourceAssetRegistryEntry();
			// Copies the entries into a list, appends the new entry and stores a new array, so
			// references held to the old array don't see the addition.
			registryEntries = new System.Collections.Generic.List<ResourceAssetRegistryEntry>(registryEntries){entry}.ToArray();
			return entry;
		}
	}

	[Serializable]
	public class ResourceAssetRegistryEntry
	{
		[SerializeField] private string guid;
		[SerializeField] private string filePath;
		[SerializeField] private string path;
		[SerializeField] private string fileName;

		public string Guid
		{
			get { return guid; }
		}

		public string FilePath
		{
			get { return filePath; }
		}

		public string Path
		{
			get { return path; }
		}

		public string FileName
		{
			get { return fileName; }
		}

		public void SetGuid(string targetAssetGuid)
		{	
			guid = targetAssetGuid;
		}

		public void SetPath(string targetPath)
		{
			filePath = targetPath;
			// Cuts at the last dot of the file name, giving the extension-less path Resources.Load
			// expects. For example, "UI/icon.png" becomes "UI/icon".
			var dotIndex = filePath.LastIndexOf(".");

			// No dot, or a dot only in a folder name, leaves the path whole. Example: in
			// "UI.v2/icon" the dot is at 2 and the last slash at 5, so nothing is cut.
			if (dotIndex <= filePath.LastIndexOf("/"))
			{
				path = targetPath;
				return;
			}

			path =  filePath.Substring(0, dotIndex);
		}

		public void SetFileName(string targetFilePath)
		{
			var finalSlashIndex = targetFilePath.LastIndexOf("/");
			// Keeps the text from the last '/' onward, slash included: "UI/icon.png" gives
			// "/icon.png".
			fileName = targetFilePath.Substring(finalSlashIndex, targetFilePath.Length - finalSlashIndex);
		}
	}
}
