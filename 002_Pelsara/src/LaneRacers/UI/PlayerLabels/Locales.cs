/*
 * An asset listing Locale values with lookup helpers: a random choice among user-selectable
 * locales, and a case-insensitive lookup by name with a random fallback.
 */
using System.Collections.Generic;
using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.PlayerLabels
{
    [CreateAssetMenu(menuName = "Locales/Locales")]
    public class Locales : Enum<Locale>
    {
        public static Locale GetRandomLocale()
        {
            List<Locale> selectableLocales = GetSelectableLocales();
            // Random.Range with int arguments excludes the upper bound, so every index is valid;
            // an empty selectable list makes the indexing throw.
            return selectableLocales[Random.Range(0, selectableLocales.Count)];
        }

        public static List<Locale> GetSelectableLocales()
        {
             return Values.Where(locale => locale.AvailableForUserSelection).ToList();
        }

        public static Locale GetByName(string targetLocation)
        {			
            for (var i = 0; i < Values.Count; i++)
            {
                var locale = Values[i];
                // Both sides are upper-cased with the invariant culture, so "de" matches "DE"; a
                // null targetLocation throws here.
                if (string.Equals(targetLocation.ToUpperInvariant(), locale.Name.ToUpperInvariant()))
                {
                    return locale;
                }
            }

            // When nothing matches, a warning is logged and an entry chosen from all values by
            // Random() is returned, which can include locales not selectable by users.
            Debug.LogWarning("Can't find Locale for location: " + targetLocation + " using random");
            return Values.Random();
        }
    }
}
