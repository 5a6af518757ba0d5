using System;
using UnityEngine;

namespace Pelsara.Localizations
{
    /// <summary>
    /// Used for configuring the localization setup at LocalizationData, allow for languages to have different fonts  (as example Arabic requires font replacements).
    /// </summary>
    [Serializable]
    public struct LanguageConfig
    {
        /// <summary>
        /// Matched by exact, case-sensitive comparison against the current language name.
        /// </summary>
        [SerializeField]
        [LanguageChoice]
        private string language;
        public string Language { get { return language; } }

        [SerializeField]
        private FontReplacement[] fontReplacements;

        /// <summary>
        /// Checks whether we got a replacement font for the given source font
        /// </summary>
        /// <param name="sourceFont"> The font to check if has replacement </param>
        /// <param name="targetReplacementFont"> outputs the replacement font if exists, otherwise returns null </param>
        /// <returns> whether there is a replacement font for the given font </returns>
        public bool HasReplacementForFont(Font sourceFont, out Font targetReplacementFont)
        {
            // Only the first entry whose original matches the given font is used; later duplicates
            // are ignored.
            foreach (FontReplacement replacement in fontReplacements)
            {
                if (replacement.Original == sourceFont)
                {
                    targetReplacementFont = replacement.Replacement;
                    return true;
                }
            }

            // No match: the out value is null and the method returns false.
            targetReplacementFont = null;
            return false;
        }
    }
}
