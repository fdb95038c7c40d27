using System.Globalization;

namespace AlvaNex.Common.Utilities
{
    internal static class CultureRegion
    {
        /// <summary>
        /// Two-letter region of the current culture; a neutral culture falls back to the
        /// system's current region.
        /// </summary>
        public static string Current()
        {
            var culture = CultureInfo.CurrentCulture;
            var region = culture.IsNeutralCulture || culture.Name.Length == 0
                ? RegionInfo.CurrentRegion
                : new RegionInfo(culture.Name);
            return region.TwoLetterISORegionName.ToUpperInvariant();
        }
    }
}
