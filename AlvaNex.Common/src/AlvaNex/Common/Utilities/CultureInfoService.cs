/*
 * Reports the current culture's country and language as upper-case two-letter codes.
 */
using System.Globalization;
using AlvaNex.Common.Utilities.Abstractions;

namespace AlvaNex.Common.Utilities
{
    public class CultureInfoService : ICultureInfoService
    {
        public string GetCurrentCountryCode()
        {
            return CultureRegion.Current();
        }

        public string GetCurrentLanguage()
        {
            // The invariant culture has "iv" as its language name, so it yields "IV".
            return CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToUpperInvariant();
        }
    }
}
