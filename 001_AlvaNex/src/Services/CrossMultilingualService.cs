using System.Globalization;
using Plugin.Multilingual;

namespace AlvaNex.Services
{
    /// <summary>
    /// Sets the language the app's texts are looked up in, e.g. "DE" or "fr".
    /// </summary>
    public class CrossMultilingualService : ICrossMultilingualService
    {
        public void SetCurrentLanguage(string language)
        {
            CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo(language);
        }
    }
}
