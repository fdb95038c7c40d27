/*
 * Downloads the pump exchange table for one market as JSON and maps it to
 * PumpReplacementRootContract. The constructor first points the injected IHttpService at the
 * vendor host with a 120-second timeout.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using AlvaNex.WebServices.Abstractions;
using AlvaNex.WebServices.Base;
using Newtonsoft.Json;
using AlvaNex.DataContracts.Response;

namespace AlvaNex.WebServices
{
    public class PumpReplacementWebService : WebServiceBase, IPumpReplacementWebService
    {
        public PumpReplacementWebService(IHttpService httpService) : base(httpService)
        {
            httpService.ResetServerBaseAddress(" https://www.pumpvendor.example/", TimeSpan.FromSeconds(120));
        }

        public async Task<PumpReplacementRootContract> GetExchange(string marketKey)
        {
            try
            {
                // The market key is lowercased into the file name, so "DE" requests
                // uploads/tx_pumpexchange/1.0/exchange_de.json. A null key throws here and, like
                // any other failure, ends in a null result.
                string requestLink = $"uploads/tx_pumpexchange/1.0/exchange_{marketKey.ToLower()}.json".ToLower();

                var dataResponse = await GetRequestAsync(requestLink, CancellationToken.None, true);

                if (dataResponse != null)
                {
                    var jsonDataString = await dataResponse.ReadAsStringAsync();

                    PumpReplacementRootContract liste = JsonConvert.DeserializeObject<PumpReplacementRootContract>(jsonDataString);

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
