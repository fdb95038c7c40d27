/*
 * Queries a document portal service for search results, catalog details and resolved document
 * links, and deserializes the JSON replies into response contracts. The constructor points the
 * injected IHttpService at that service with a 120-second timeout, which replaces the client for
 * every other user of the same instance. Each method catches every exception and returns null. A
 * null result can therefore mean no response, a failed request or an unreadable body.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using AlvaNex.Common.Enum;
using AlvaNex.WebServices.Abstractions;
using AlvaNex.WebServices.Base;
using AlvaNex.DataContracts.Response;
using Newtonsoft.Json;
using System.Net.Http;

namespace AlvaNex.WebServices
{
    public class DocumentsWebService : WebServiceBase, IDocumentsWebService
    {
        public DocumentsWebService(IHttpService httpService) : base(httpService)
        {
            httpService.ResetServerBaseAddress("https://oxomi.com/", TimeSpan.FromSeconds(120));
        }

        /// <summary>
        /// Returns a SearchContentByTypeRootContract or a SearchPagesByCatalogRootContract, chosen
        /// by substring tests on the raw JSON. It returns null when neither marker appears, so
        /// callers must check the runtime type.
        /// </summary>
        public async Task<object> Search(string searchQuery, string filterLang, string lang, string filterCountry)
        {
            try
            {
                var content = new List<KeyValuePair<string, string>>();
                content.Add(new KeyValuePair<string, string>("portal", "2025044"));
                content.Add(new KeyValuePair<string, string>("filterBox", "#oxomi-search-filters"));
                content.Add(new KeyValuePair<string, string>("filterBoxGroups", "brands,types,categories,tags,langs"));
                content.Add(new KeyValuePair<string, string>("contentType", "catalogs,videos,galleries,items"));
                content.Add(new KeyValuePair<string, string>("filterLang", filterLang ?? ""));
                content.Add(new KeyValuePair<string, string>("lang", lang ?? ""));
                content.Add(new KeyValuePair<string, string>("filterCountry", filterCountry ?? ""));
                // A query like "a|b" adds two "filters[]" entries, "a" and "b". A null or empty
                // query adds none, so only the fixed parameters are sent.
                if (!string.IsNullOrEmpty(searchQuery))
                    foreach (var item in searchQuery.Split('|'))
                    {
                        content.Add(new KeyValuePair<string, string>("filters[]", item ?? ""));
                    }

                var dataResponse = await PostRequestAsync("service/json/portal/search", CancellationToken.None, content, true);

                if (dataResponse != null)
                {
                    var json = await dataResponse.ReadAsStringAsync();
                    // This test must come before the one for "CONTENT": any reply holding
                    // "CONTENT_BY_TYPE" also contains "CONTENT" and would otherwise be read as the
                    // wrong contract.
                    if (json.Contains("CONTENT_BY_TYPE"))
                    {
                        SearchContentByTypeRootContract liste = JsonConvert.DeserializeObject<SearchContentByTypeRootContract>(json);
                        return liste;
                    }
                    else if (json.Contains("CONTENT"))
                    {
                        SearchPagesByCatalogRootContract liste = JsonConvert.DeserializeObject<SearchPagesByCatalogRootContract>(json);
                        return liste;
                    }
                }
            }
            catch (Exception)
            {

            }
            return null;
        }

        public async Task<string> GetLink(string pdfLink)
        {
            try
            {
                var response = await RequestAsync(HttpRequestType.Get, pdfLink, null, CancellationToken.None);

                // Only an exact 200 counts; any other status, including other success codes,
                // yields null.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // Returns the URI recorded on the request message attached to the response,
                    // rather than pdfLink as passed in.
                    return response.RequestMessage.RequestUri.OriginalString;
                }
            }
            catch (Exception)
            {

            }

            return null;
        }

        public async Task<CatalogDetailsContract> GetCatalogDetails(string portal, string catalog)
        {
            try
            {
                // Catalog and portal are inserted without escaping, and the filter and display
                // languages are fixed to English for this call.
                string requestLink = $"service/json/catalog/details?catalog={catalog}&portal={portal}&filterLang=EN&lang=en";

                var dataResponse = await GetRequestAsync(requestLink, CancellationToken.None, true);

                if (dataResponse != null)
                {
                    var jsonDataString = await dataResponse.ReadAsStringAsync();

                    CatalogDetailsContract liste = JsonConvert.DeserializeObject<CatalogDetailsContract>(jsonDataString);

                    return liste;
                }
            }
            catch (Exception)
            {

            }

            return null;
        }
    }
}
