namespace AlvaNex.Common.Utilities.Abstractions
{
    public interface ICrossMultilingualService
    {
        /// <summary>
        /// Makes the two-letter language (e.g. "DE") the app's language.
        /// </summary>
        void SetCurrentLanguage(string language);
    }
}
