/*
 * Empty marker attribute placed on serialized language-name string fields.
 */
using UnityEngine;

namespace Pelsara.Localizations
{
    public class LanguageChoiceAttribute : PropertyAttribute
    {
    }
}
