using System;
using UnityEngine;

namespace Pelsara.Localizations
{
    /// <summary>
    /// Mapping between an original font to replaced font when using specific language.
    /// </summary>
    [Serializable]
    public struct FontReplacement
    {
        /// <summary>
        /// Original and replacement are compared by reference when looking for a replacement.
        /// </summary>
        [SerializeField]
        private Font original;
        public Font Original { get { return original; } }

        [SerializeField]
        private Font replacement;
        public Font Replacement { get { return replacement; } }
    }
}
