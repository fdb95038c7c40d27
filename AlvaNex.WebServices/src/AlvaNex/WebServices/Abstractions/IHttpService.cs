using System;
using System.Collections.Generic;

namespace AlvaNex.WebServices.Abstractions
{
    /// <summary>
    /// Holds the HTTP client of one web service; register transient so each service gets its own.
    /// </summary>
    public interface IHttpService
    {
        ITalrovelHttpClient TalrovelHttpClient { get; }

        void ResetServerBaseAddress(string baseAddress, TimeSpan timeout);

        void AddClientRequestHeaders(Dictionary<string, string> headers);
    }
}
