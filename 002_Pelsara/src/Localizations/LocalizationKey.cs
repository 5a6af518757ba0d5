/*
 * Serializable localization key that can carry parameter delegates. Reading Localized looks the
 * key up through Localization; when delegates exist, it calls each one at that moment and formats
 * the text with the results. Strings convert to this type implicitly, with no delegates. Only the
 * key field is marked for serialization.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Pelsara.Localizations
{
    /// <summary>
    /// Wrapper class for localization keys, assumes string but can be extended to support listing your localization keys.
    /// </summary>
    [Serializable]
    public struct LocalizationKey
    {
        [SerializeField]
        private string key;
        
        private readonly LocalizationParameterDelegate[] parameterDelegates;

        public LocalizationKey(string key, params LocalizationParameterDelegate[] parameterDelegates)
        {
            this.key = key;
            this.parameterDelegates = parameterDelegates;
        }

        public LocalizationKey(LocalizationKey key, params LocalizationParameterDelegate[] parameterDelegates)
        {
            this.key = key.key;
            this.parameterDelegates = parameterDelegates;
        }

        public static implicit operator LocalizationKey(string key)
        {
            return new LocalizationKey(key);
        }

        public string Key { get { return key; } }

        public string Localized
        {
            get
            {
                // An empty key gives empty text rather than the NOLOC: string that Localization
                // returns for unknown keys.
                if (string.IsNullOrEmpty(key))
                {
                    return string.Empty;
                }

                string localized = Localization.Localize(key);

                if (parameterDelegates != null && parameterDelegates.Length > 0)
                {
                    object[] parameters = new object[parameterDelegates.Length];
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        // Delegates are evaluated on every read, so the text follows their current
                        // values. For example, "Lives: {0}" with a delegate returning 3 gives
                        // "Lives: 3".
                        parameters[i] = parameterDelegates[i].Invoke();
                    }
                    return string.Format(localized, parameters);
                }

                return localized;
            }
        }

        public override string ToString()
        {
            return Key;
        }

        [Pure]
        public string FormatLocalized(params object[] objs)
        {
            // Formats the already formatted Localized text a second time, this time with objs.
            return string.Format(Localized, objs);
        }
    }
}
