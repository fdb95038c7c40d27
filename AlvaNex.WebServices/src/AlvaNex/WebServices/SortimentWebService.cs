/*
 * Fetches the product range JSON, maps it to SortimentContract and stamps it with the reply's
 * Last-Modified value. The constructor first points the injected IHttpService at the vendor host
 * with a 120-second client timeout.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using AlvaNex.DataContracts.Response;
using AlvaNex.WebServices.Abstractions;
using AlvaNex.WebServices.Base;
using Newtonsoft.Json;

namespace AlvaNex.WebServices
{
    public class SortimentWebService : WebServiceBase, ISortimentWebService
    {
        public SortimentWebService(IHttpService httpService) : base(httpService)
        {
            httpService.ResetServerBaseAddress(" https://www.pumpvendor.example/", TimeSpan.FromSeconds(120));
        }

        public async Task<SortimentContract> GetSortiment()
        {
            try
            {
                // This 10-second token ends the request well before the 120-second client timeout.
                // Whichever fires first cancels the request, and the resulting exception is caught
                // so the method returns null.
                var cancellationToken = new CancellationTokenSource(TimeSpan.FromSeconds(10));
                var responseMessage = await GetRequestAsync("uploads/tx_pumpexchange/1.0/sortiment.json", cancellationToken.Token, true);

                if (responseMessage != null)
                {
                    var stringfromS = await responseMessage.ReadAsStringAsync();

                    var jsonObject = JsonConvert.DeserializeObject<SortimentContract>(stringfromS);

                    // LastModified is null when the header is absent. If the body deserializes to
                    // null, this line throws, and the catch makes the method return null.
                    jsonObject.LastModified = responseMessage.Headers.LastModified;

                    return jsonObject;
                }
            }
            catch (Exception)
            {

            }
            return null;
        }
    }
}
