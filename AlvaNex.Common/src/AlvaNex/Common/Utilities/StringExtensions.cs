using System.Globalization;

namespace AlvaNex.Common.Utilities
{
    public static class StringExtensions
    {
        /// <summary>
        /// Capitalises each word in the current culture, e.g. "OVERVIEW" and "overview" become
        /// "Overview".
        /// </summary>
        public static string ToTitleCase(this string text)
        {
            var textInfo = CultureInfo.CurrentCulture.TextInfo;
            return textInfo.ToTitleCase(textInfo.ToLower(text));
        }
    }
}
