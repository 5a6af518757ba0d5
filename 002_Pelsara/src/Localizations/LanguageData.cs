/*
 * Named table of localized strings for one language. It supports lookup by key, single adds that
 * warn on overwrite, and replacement of the whole mapping.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Localizations
{
	/// <summary>
	/// Holds the actual mapping string of the localization (K&V) and provide getters for the strings.
	/// </summary>
	public class LanguageData
	{
		private string name;
		public string Name { get { return name; } }

		private System.Collections.Generic.Dictionary<string, string> mapping;
		public System.Collections.Generic.Dictionary<string, string> Mapping { get { return mapping; } }

		public LanguageData(string name)
		{
			this.name = name;
			mapping = new Dictionary<string, string>();
		}

		public string GetString(string key)
		{
			// Lookup keys are upper-cased to match the upper-case keys stored by
			// LanguageDataFactory, while AddText stores keys as given. A missing key gives null.
			key = key.ToUpper();
			if (mapping.ContainsKey(key))
			{
				return mapping[key];
			}
			return null;
		}

		public void SetMapping(Dictionary<string, string> mapping)
		{
			// Replaces the dictionary reference rather than copying its entries.
			this.mapping = mapping;
		}

		public void AddText(string key, string value)
		{
			if (mapping.ContainsKey(key))
			{
				mapping[key] = value;
				Debug.LogWarningFormat("Key \"{0}\" already contains definition, overwriting with \"{1}\"", key, value);
			}
			else
			{
				mapping.Add(key, value);
			}
		}
	}
}
