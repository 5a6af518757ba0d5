namespace Pelsara.Localizations
{
    /// <summary>
    /// Lets any string be localized through the current language.
    /// </summary>
    public static class LocalizationExtensions
    {
        /// <summary>
        /// Gets the proper translation for the key.
        /// </summary>
        public static string Localize(this string targetString)
        {
            string result = Localization.Localize(targetString);
            return result;
        }
    }
}
