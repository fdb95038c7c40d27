/*
 * Wraps one HttpClient behind ITalrovelHttpClient and forwards headers, the base address and the
 * four HTTP verbs to it. The parameterless constructor uses the default handler and a 300-second
 * timeout. The other constructor lets HttpService share its cookie-aware handler and choose the
 * timeout. RequestAsync picks the verb from HttpRequestType and passes a cancellation token, which
 * the plain verb methods do not take.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using AlvaNex.Common.Enum;
using AlvaNex.WebServices.Abstractions;
using Xamarin.Essentials;

namespace AlvaNex.WebServices.Base
{
    public class TalrovelHttpClient : ITalrovelHttpClient
    {
        private readonly HttpClient _httpClient;

        public System.Net.Http.Headers.HttpRequestHeaders DefaultRequestHeaders => _httpClient.DefaultRequestHeaders;

        public Uri BaseAddress { get => _httpClient.BaseAddress; set => _httpClient.BaseAddress = value; }

        public TalrovelHttpClient()
        {
            _httpClient = new HttpClient();
            _httpClient.Timeout = TimeSpan.FromSeconds(300);
        }

        public TalrovelHttpClient(HttpMessageHandler handler, TimeSpan timeout)
        {
            _httpClient = new HttpClient(handler);
            _httpClient.Timeout = timeout;
        }

        public async Task<HttpResponseMessage> DeleteAsync(string requestUri) => await _httpClient.DeleteAsync(requestUri);

        public async Task<HttpResponseMessage> GetAsync(string requestUri) => await _httpClient.GetAsync(requestUri);

        public async Task<HttpResponseMessage> PostAsync(string requestUri, HttpContent stringJsonContent) => await _httpClient.PostAsync(requestUri, stringJsonContent);

        public async Task<HttpResponseMessage> PutAsync(string requestUri, HttpContent stringJsonContent) => await _httpClient.PutAsync(requestUri, stringJsonContent);
        
        /// <summary>
        /// Any request type other than Delete, Post or Put is sent as GET. Content is sent only for
        /// Post and Put and is ignored otherwise.
        /// </summary>
        public async Task<HttpResponseMessage> RequestAsync(HttpRequestType httpRequestType, string requestUri, CancellationToken cancellationToken, HttpContent content = null)
        {
            switch (httpRequestType)
            {
                case HttpRequestType.Delete:
                    return await _httpClient.DeleteAsync(requestUri, cancellationToken);
                case HttpRequestType.Post:
                    return await _httpClient.PostAsync(requestUri, content, cancellationToken);
                case HttpRequestType.Put:
                    return await _httpClient.PutAsync(requestUri, content, cancellationToken);
                default:
                    return await _httpClient.GetAsync(requestUri, cancellationToken);
            }
        }

        /// <summary>
        /// Removing an existing key first makes this a replace: calling AddHeader twice with the
        /// same key keeps only the second value, where a bare Add would keep both.
        /// </summary>
        public void AddHeader(string key, string value)
        {
            if (_httpClient.DefaultRequestHeaders.Contains(key))
                _httpClient.DefaultRequestHeaders.Remove(key);

            _httpClient.DefaultRequestHeaders.Add(key, value);
        }
    }
}
