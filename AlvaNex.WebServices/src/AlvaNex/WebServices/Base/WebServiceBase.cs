using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using AlvaNex.WebServices.Abstractions;

namespace AlvaNex.WebServices.Base
{
    /// <summary>
    /// Requests relative to the base address of the service's IHttpService (read per call, so a
    /// base address reset in the derived constructor applies).
    /// </summary>
    public abstract class WebServiceBase
    {
        protected WebServiceBase(IHttpService httpService)
        {
            HttpService = httpService;
        }

        protected IHttpService HttpService { get; }

        /// <summary>
        /// With ensureSuccess a response without a success status gives null.
        /// </summary>
        protected async Task<HttpContent> GetRequestAsync(string requestUri, CancellationToken cancellationToken, bool ensureSuccess)
        {
            return ContentOf(await RequestAsync(HttpRequestType.Get, requestUri, null, cancellationToken), ensureSuccess);
        }

        /// <summary>
        /// Posts the fields form-url-encoded.
        /// </summary>
        protected Task<HttpContent> PostRequestAsync(string requestUri, CancellationToken cancellationToken, IEnumerable<KeyValuePair<string, string>> fields, bool ensureSuccess)
        {
            return PostRequestAsync(requestUri, cancellationToken, new FormUrlEncodedContent(fields), ensureSuccess);
        }

        protected async Task<HttpContent> PostRequestAsync(string requestUri, CancellationToken cancellationToken, HttpContent content, bool ensureSuccess)
        {
            return ContentOf(await RequestAsync(HttpRequestType.Post, requestUri, content, cancellationToken), ensureSuccess);
        }

        protected Task<HttpResponseMessage> RequestAsync(HttpRequestType httpRequestType, string requestUri, HttpContent content, CancellationToken cancellationToken)
        {
            return HttpService.TalrovelHttpClient.RequestAsync(httpRequestType, requestUri, cancellationToken, content);
        }

        private static HttpContent ContentOf(HttpResponseMessage response, bool ensureSuccess)
        {
            return ensureSuccess && !response.IsSuccessStatusCode ? null : response.Content;
        }
    }
}
