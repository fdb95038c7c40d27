using System.Globalization;
using AlvaNex.Common.Utilities.Abstractions;
using Plugin.Multilingual;

namespace AlvaNex.Common.Utilities
{
    public class CrossMultilingualService : ICrossMultilingualService
    {
        /// <summary>
        /// The phone's region is kept, so "DE" on a Swiss phone becomes de-CH.
        /// </summary>
        public void SetCurrentLanguage(string language)
        {
            CultureInfo culture;
            try
            {
                culture = new CultureInfo($"{language}-{CultureRegion.Current()}");
            }
            catch (CultureNotFoundException)
            {
                culture = new CultureInfo(language);
            }

            CrossMultilingual.Current.CurrentCultureInfo = culture;
        }
    }
}
