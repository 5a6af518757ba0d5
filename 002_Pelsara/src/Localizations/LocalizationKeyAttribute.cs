/*
 * Empty marker attribute for fields that hold localization keys.
 */
using UnityEngine;

namespace Pelsara.Localizations
{
    public class LocalizationKeyAttribute : PropertyAttribute
    {
        
    }
}
