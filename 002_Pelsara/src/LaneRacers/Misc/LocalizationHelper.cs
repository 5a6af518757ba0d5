/*
 * Maps a race finish position to a localized ordinal suffix.
 */
using Pelsara.Localizations;

namespace Pelsara.LaneRacers.Misc
{
    public static class LocalizationHelper
    {
        /// <summary>
        /// Positions 1, 2 and 3 each have their own suffix. Any other value, such as 4, 0 or a
        /// negative number, uses the shared other-place suffix.
        /// </summary>
        public static string GetPositionSuffix(int position)
        {
            switch (position)
            {
                case 1:
                    return LocalizationKeys.RaceFirstPlaceSuffix.Localized;
                case 2:
                    return LocalizationKeys.RaceSecondPlaceSuffix.Localized;
                case 3:
                    return LocalizationKeys.RaceThirdPlaceSuffix.Localized;
                default:
                    return LocalizationKeys.RaceOtherPlaceSuffix.Localized;
            }
        }
    }
}
