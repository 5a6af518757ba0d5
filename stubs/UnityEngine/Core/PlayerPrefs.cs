// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): key/value preferences kept in the JSON file
// <Application.persistentDataPath>/PlayerPrefs.json, written through on every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Preferences stored between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, JToken> s_Values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, JToken> Values
        {
            get
            {
                if (s_Values == null)
                {
                    Reload();
                }

                return s_Values;
            }
        }

        /// <summary>Reads the file again (Runner.Reset).</summary>
        internal static void Reload()
        {
            s_Values = new Dictionary<string, JToken>();
            if (File.Exists(FilePath))
            {
                foreach (KeyValuePair<string, JToken> entry in JObject.Parse(File.ReadAllText(FilePath)))
                {
                    s_Values[entry.Key] = entry.Value;
                }
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        /// <summary>The string stored under the key, or defaultValue when there is none (or it is a number).</summary>
        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out JToken value) && value.Type == JTokenType.String ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            JObject file = new JObject();
            foreach (KeyValuePair<string, JToken> entry in Values)
            {
                file[entry.Key] = entry.Value;
            }

            File.WriteAllText(FilePath, file.ToString(Formatting.Indented));
        }
    }
}
