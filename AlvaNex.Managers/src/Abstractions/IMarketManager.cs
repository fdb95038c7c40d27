using System;

namespace AlvaNex.Managers.Abstractions
{
    public interface IMarketManager
    {
        /// <summary>
        /// (market key, language code), e.g. ("CH", "DE").
        /// </summary>
        Tuple<string, string> GetMarketLanguage();

        Tuple<string, string> GetDocumentLanguage();
    }
}
