using System;
using System.Globalization;

namespace Seltalio.Common.Utility
{
    /// <summary>
    /// UTC times as digit strings (year down to 100-nanosecond ticks) whose text order is their time
    /// order, for use in file names.
    /// </summary>
    public static class TimeUtility
    {
        private const string SORTABLE_FORMAT = "yyyyMMddHHmmssfffffff";

        public static string ToSortableNumber(DateTime time)
        {
            return time.ToUniversalTime().ToString(SORTABLE_FORMAT, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The result is of UTC kind; false when the text is not such a number.
        /// </summary>
        public static bool TryParseSortableNumber(string text, out DateTime time)
        {
            return DateTime.TryParseExact(text, SORTABLE_FORMAT, CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out time);
        }
    }
}
