using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Pelsara.Localizations
{
	/// <summary>
	/// Static entry point for localized text. It initializes lazily on first use from the current
	/// language of the data asset.
	/// </summary>
	public class Localization
	{
		public const string NO_LOCALIZATION_FOUND_PREFIX = "NOLOC:";
		
		public static event Action OnLanguageChangeEvent;

		private static LanguageData currentLanguageData;

		private static LanguageDataFactory dataFactory;

		private static CultureInfo cultureInfo;
		/// <summary>
		/// Returns the CultureInfo for the current language (if available). Note: currently only supports .net names
		/// </summary>
		public static CultureInfo CultureInfo { get { return cultureInfo; } }

		private static bool initialized = false;

		private static string currentLanguageName;

		private static Dictionary<string, string> tagReplacements = new Dictionary<string, string>();

		/// <summary>
		/// Parses the specific key and produce the localized text
		/// </summary>
		/// <param name="key"> The string mapping key </param>
		public static string Localize(string key, bool checkForStringReplacements = true, LanguageData languageData = null)
		{
			if (initialized == false)
			{
				Initialize();
			}

			if (languageData == null)
			{
				languageData = currentLanguageData;
			}

			string result = null;

			if (languageData != null)
			{
				result = languageData.GetString(key);
			}

			// Missing or empty text becomes "NOLOC:" followed by the key, so gaps stand out on
			// screen.
			if (string.IsNullOrEmpty(result))
			{
				result = NO_LOCALIZATION_FOUND_PREFIX + key;
			}

			if (checkForStringReplacements)
			{
				result = CheckStringReplacements(result);
			}
			
			return result;
		}

		/// This will look for tags like %number% and replace them with number. For example. Buying %number% items will
		/// set 5 if number tag is set to 5.
		private static string CheckStringReplacements(string result)
		{
			// Replacements run in dictionary order, and every call applies every tag registered so
			// far.
			foreach (var tagReplacement in tagReplacements)
			{
				result = result.Replace(tagReplacement.Key, tagReplacement.Value);
			}
			
			return result;
		}

		/// <summary>
		/// Parses the specific key and produce the localized text for the specific language
		/// </summary>
		/// <param name="key"> The string mapping key </param>
		/// <param name="targetLanguage"> The target language </param>
		public static string Localize(string key, string targetLanguage)
		{
			if (initialized == false)
			{
				Initialize();
			}

			// Loads and parses the target language on every call, without caching it or touching
			// the current language.
			LanguageData targetLanguageData = dataFactory.LoadLanguageData(targetLanguage);
			// Tag replacement is turned off for this path.
			var localized = Localize(key, false, targetLanguageData);
			return localized;
		}

		public static void Initialize()
		{
			if (dataFactory == null)
			{
				dataFactory = new LanguageDataFactory();
			}
			
			TextAsset textAsset = LocalizationData.Instance.GetCurrentLanguageTextAsset();
			// Loads the language stored in the data asset and sets the current language name, but
			// does not set the culture.
			currentLanguageData = dataFactory.ParseTextFile(textAsset);
			currentLanguageName = LocalizationData.Instance.CurrentLanguage;
			
			initialized = true;
		}

		/// <summary>
		/// Will change the language (uses text file mapping) - will dispatch event @OnLanguageChangeEvent
		/// </summary>
		/// <param name="language"> Language to change to, assuming file exists with the name language.csv (case sensitive) </param>
		public static void ChangeLanguage(string language, bool force = false)
		{
			if (initialized == false)
			{
				Initialize();
			}

			// Reloading the same language is skipped unless forced.
			if (force == false && string.Equals(currentLanguageName, language))
			{
				return;
			}

			currentLanguageName = language;
			
			TextAsset textAsset = LocalizationData.Instance.GetCurrentLanguageTextAsset(language);
			currentLanguageData = dataFactory.ParseTextFile(textAsset);

			// The culture is found by comparing English names, ignoring case, against the language
			// name from the CSV header; no match leaves the culture null.
			CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures | CultureTypes.NeutralCultures | CultureTypes.InstalledWin32Cultures);
			cultureInfo = cultures.FirstOrDefault((CultureInfo r) => r.EnglishName.ToUpper() == currentLanguageData.Name.ToUpper());
			
			// Listeners run after the data and culture have been updated.
			DispatchOnLanguageChangedEvent();
		}
		
		private static void DispatchOnLanguageChangedEvent()
		{
			if (OnLanguageChangeEvent != null)
			{
				OnLanguageChangeEvent();
			}
		}

		public static bool GetLanguageConfig(out LanguageConfig targetLanguageConfig)
		{
			for (int i = 0; i < LocalizationData.Instance.LanguageConfig.Length; i++)
			{
				LanguageConfig config = LocalizationData.Instance.LanguageConfig[i];
				// Compared with the name passed to ChangeLanguage, or the stored language after
				// Initialize.
				if (string.Equals(config.Language, currentLanguageName))
				{
					targetLanguageConfig = config;
					return true;
				}
			}

			targetLanguageConfig = new LanguageConfig();
			return false;
		}

		public static string GetLanguage()
		{
			if (initialized == false)
			{
				Initialize();
			}
			
			return currentLanguageData.Name;
		}

		public static CultureInfo GetCultureInfo()
		{
			return cultureInfo;
		}
		
		/// <summary>
		/// Adds a local string replacement. If you call AddStringReplacement("number", "5"), any localized string that contains "%number%" string will replace it with the value.
		/// </summary>
		public static void AddStringReplacement(string targetString, string replacementString)
		{
			// The name is wrapped in percent signs; setting the same name again overwrites the
			// earlier value.
			tagReplacements["%" + targetString + "%"] = replacementString;
		}
	}
}
