/*
 * Scriptable object holding the localization settings: the current language name, per-language
 * font configs, editor import and save paths, and the CSV text assets, one per language, matched
 * by asset name. A single instance is loaded from Resources under the type's name and cached
 * statically. If that instance has no current language, it falls back to english. Localization and
 * LanguageDataFactory call GetCurrentLanguageTextAsset to find the text to parse.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Localizations
{
	/// <summary>
	/// Basic scriptable object that stores some information regading the languages stored
	/// Also contains logic for accessing the proper scriptable object per current language (because multiple scriptable objects can be used as well)
	/// </summary>
	[CreateAssetMenu(fileName = "Localization Data", menuName = "Pelsara/Localization/Create LocalizationData Scriptable Object")]
	public class LocalizationData : ScriptableObject
	{
		public const string GENERIC_LOCALIZATION_FILENAME = "localization_strings.csv";
		private const string DEFAULT_LANGUAGE = "english";

		public string CurrentLanguage { get { return currentLanguage; } }

		[SerializeField]
		[HideInInspector]
		[LanguageChoice]
		private string currentLanguage;

		private static LocalizationData instance;

		/// <summary>
		/// Configuration object allowing for replacing fonts per language, will be used by UI components using it
		/// </summary>
		public LanguageConfig[] LanguageConfig { get { return languageConfig; } }

		[SerializeField]
		private LanguageConfig[] languageConfig;
		
		public string ImportLocation { get { return importLocation; } }

		[SerializeField]
		[HideInInspector]
		private string importLocation;

		[SerializeField]
		private List<TextAsset> availableRawLanguages;

		public string SaveLocationAssetRelative { get { return saveLocationAssetRelative; } }

		[SerializeField]
		[HideInInspector]
		private string saveLocationAssetRelative;

		/// <summary>
		/// Application.dataPath ends in Assets, so removing it leaves the project root, and the
		/// Assets-relative path is appended. For example, /proj/Assets with Assets/Text gives
		/// /proj/Assets/Text.
		/// </summary>
		public string SaveLocation { get { return Application.dataPath.Replace("Assets", string.Empty) + saveLocationAssetRelative; } }

		/// <summary>
		/// Will access the LocalizationData asset
		/// </summary>
		public static LocalizationData Instance
		{
			get
			{
				if (instance == null)
				{
					instance = Resources.Load<LocalizationData>(typeof(LocalizationData).Name);
				}
				if (instance == null)
				{
					instance = CreateLocalizationDataIfNotExist();
				}
                
				// An empty stored language becomes english here when Instance is read.
				if (string.IsNullOrEmpty(instance.CurrentLanguage))
				{
					instance.SetDefaultLanguage(DEFAULT_LANGUAGE);
				}

				return instance;
			}
		}

		private void SetDefaultLanguage(string defaultLanguage)
		{
			currentLanguage = defaultLanguage;
		}

		private static LocalizationData CreateLocalizationDataIfNotExist()
		{
			Debug.LogError("Attempted to create LocalizationData.asset during runtime. Please create this asset in the editor.");
			return null;
		}

		public void SetDefaultImportLocation(string targetImportLocation)
		{
			importLocation = targetImportLocation;
		}

		public void SetSaveLocation(string targetSavePath)
		{
			if (!targetSavePath.StartsWith(Application.dataPath))
			{
				Debug.LogError("Need to be inside project folder");
			}

			// Stores the path relative to the project as Assets plus the part after dataPath. For
			// example, /proj/Assets/Data becomes Assets/Data.
			saveLocationAssetRelative = "Assets" + targetSavePath.Substring(Application.dataPath.Length);
		}

		public TextAsset GetCurrentLanguageTextAsset(string language = null)
		{
			if (string.IsNullOrEmpty(language))
			{
				language = currentLanguage;
			}

			// With no language assets there is nothing to return or fall back on.
			if (availableRawLanguages == null || availableRawLanguages.Count == 0)
			{
				return null;
			}

			foreach (TextAsset asset in availableRawLanguages)
			{
				// An asset name must equal the language exactly, case included. If none match, the
				// first asset is returned after an error is logged.
				if (string.Equals(asset.name, language))
				{
					return asset;
				}
			}
            
			//fallback...
			Debug.LogError("Cannot find text asset for language " + language);
			return availableRawLanguages[0];
		}

		public string[] GetLanguageOptions()
		{
			List<string> result = new List<string>();
			foreach (TextAsset textAsset in availableRawLanguages)
			{
				// Null slots in the serialized list are skipped, so the options name only real
				// assets.
				if (textAsset == null)
				{
					continue;
				}
				result.Add(textAsset.name);
			}
			return result.ToArray();
		}
	}
}
