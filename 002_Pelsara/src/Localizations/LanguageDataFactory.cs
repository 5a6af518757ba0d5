/*
 * Turns CSV text assets into LanguageData. The first row supplies the language name in its second
 * cell, and every later row with exactly two cells becomes an upper-cased key and its text.
 * LoadLanguageData finds the asset for a language through LocalizationData, and a parse failure
 * becomes a logged warning and a null result.
 */
using System;
using Pelsara.Framework.Helpers.CommaSeperatedValues;
using UnityEngine;
using System.Collections.Generic;

namespace Pelsara.Localizations
{
    public class LanguageDataFactory
    {
        protected string fileLocation;

        public LanguageDataFactory()
        {

        }

        public LanguageData LoadLanguageData(string language)
        {
            // LocalizationData returns its first asset when no asset is named after the language,
            // so this call may load a different language.
            TextAsset textAsset = LocalizationData.Instance.GetCurrentLanguageTextAsset(language);

            return LoadLanguageData(textAsset);
        }

        public LanguageData LoadLanguageData(TextAsset asset)
        {
            if (asset != null)
            {
                try
                {
                    LanguageData languageData = ParseTextFile(asset);
                    return languageData;
                }
                catch (Exception e)
                {
                    Debug.LogWarningFormat("Language data parsing failed!");
                    Debug.LogException(e);
                }
            }
            else
            {
                Debug.LogWarningFormat("Language file {0} not found!", asset);
            }

            return null;
        }

        public LanguageData ParseTextFile(TextAsset asset)
        {
            if (asset == null)
            {
                return null;
            }

            return ParseTextFile(asset.text);
        }

        protected LanguageData ParseTextFile(string text)
        {
            List<List<string>> values = new List<List<string>>();
            CsvReader.Parse(text, values);

            var dictionary = new Dictionary<string, string>();

            // Row 0 is the header and is skipped, and rows with fewer or more than two cells are
            // ignored. For example, rows "KEY,english" and "hello,Hello" give the name "english"
            // and the entry HELLO mapped to Hello.
            for (int i = 1; i < values.Count; i++)
            {
                if (values[i].Count == 2)
                {
                    var key = values[i][0];
                    key = key.ToUpper();
                    var value = values[i][1];
                    // Keys are upper-cased before adding, so keys that differ only in case share
                    // one entry; the later row wins.
                    dictionary[key] = value;
                }
            }

            LanguageData languageData = new LanguageData(values[0][1]);
            languageData.SetMapping(dictionary);

            return languageData;
        }

        private string FilePath(string file)
        {
            return fileLocation + file;
        }
    }
}
