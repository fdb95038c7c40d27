/*
 * Sends one HTTP request of a chosen verb to a URI, with an optional body and cancellation, and
 * exposes default request headers that callers can add to.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace AlvaNex.WebServices.Abstractions
{
    public interface ITalrovelHttpClient
    {
        HttpRequestHeaders DefaultRequestHeaders { get; }

        Task<HttpResponseMessage> RequestAsync(HttpRequestType httpRequestType, string requestUri, CancellationToken cancellationToken, HttpContent content = null);
    }
}
