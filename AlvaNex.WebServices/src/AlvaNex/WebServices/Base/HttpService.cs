/*
 * Holds one cookie container and handler that every client it creates reuses, and exposes the
 * current client that web services send requests through. The constructor builds a client with a
 * 120-second timeout and a JSON Accept header. ResetServerBaseAddress swaps in a new client for
 * another host and timeout, keeping the same handler and therefore the same cookies. Each swap
 * starts with empty default headers, so custom headers must be added after the last reset.
 */
using AlvaNex.Common.Constants;
using AlvaNex.WebServices.Abstractions;
using System;
using System.Net.Http;
using System.Net;
using System.Net.Http.Headers;
using System.Collections.Generic;

namespace AlvaNex.WebServices.Base
{
    public class HttpService : IHttpService
    {
        public HttpService()
        {
            if (Cookie == null)
                Cookie = new CookieContainer();

            if (HttpClientHandler == null)
            {
                HttpClientHandler = new HttpClientHandler
                {
                    CookieContainer = Cookie,
                    UseCookies = true
                };
            }

            TalrovelHttpClient = new TalrovelHttpClient(HttpClientHandler, TimeSpan.FromSeconds(120))
            {
                BaseAddress = new Uri(WebServiceSettings.ApplyTo(" https://www.pumpvendor.example/"))
            };
            TalrovelHttpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        public ITalrovelHttpClient TalrovelHttpClient { get; private set; }

        public CookieContainer Cookie { get; }

        public HttpClientHandler HttpClientHandler { get; }

        public void ResetServerBaseAddress(string baseAddress, TimeSpan timeout)
        {
            // The new client gets back only the Accept header below, so headers added earlier
            // through AddClientRequestHeaders do not carry over.
            TalrovelHttpClient = new TalrovelHttpClient(HttpClientHandler, timeout)
            {
                BaseAddress = new Uri(WebServiceSettings.ApplyTo(baseAddress))
            };
            TalrovelHttpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        public void AddClientRequestHeaders(Dictionary<string, string> headers)
        {
            if (TalrovelHttpClient != null)
            {
                // HttpHeaders.Add appends rather than replaces, so a key that already exists gets
                // a second value; AddHeader on the client removes the key first.
                foreach (var header in headers)
                    TalrovelHttpClient.DefaultRequestHeaders.Add(header.Key, header.Value);
            }
        }
    }
}
