namespace AlvaNex.Common.Utilities.Abstractions
{
    public interface ICultureInfoService
    {
        /// <summary>
        /// Two-letter country code in upper case, e.g. "CH".
        /// </summary>
        string GetCurrentCountryCode();

        /// <summary>
        /// Two-letter language code in upper case, e.g. "DE".
        /// </summary>
        string GetCurrentLanguage();
    }
}
