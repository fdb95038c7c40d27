/*
 * Sends image bytes to an OCR endpoint and deserializes the JSON reply into
 * OcrObjectRootResponseContract. The constructor points the injected IHttpService at that host
 * with a 20-second timeout and then adds the subscription header. That order matters, because a
 * reset builds a new client without the header.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using AlvaNex.Common.Enum;
using AlvaNex.DataContracts.Response;
using AlvaNex.WebServices.Abstractions;
using AlvaNex.WebServices.Base;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace AlvaNex.WebServices
{
    public class OcrWebService : WebServiceBase, IOcrWebService
    {
        public OcrWebService(IHttpService httpService) : base(httpService)
        {
            httpService.ResetServerBaseAddress("https://computervision.example/", TimeSpan.FromSeconds(20));
            httpService.AddClientRequestHeaders(new Dictionary<string, string>()
            {
                {"Ocp-Apim-Subscription-Key", "YOUR_SUBSCRIPTION_KEY" }
            });
        }

        /// <summary>
        /// The caller's token can cancel the post. Cancellation, a timeout and any other exception
        /// are swallowed and returned as null, the same as a missing response.
        /// </summary>
        public async Task<OcrObjectRootResponseContract> ReadTextOnImage(byte[] byteData, CancellationToken cancellationToken)
        {
            try
            {
                var content = new ByteArrayContent(byteData);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                // The query asks for English text and turns orientation detection off.
                var dataResponse = await PostRequestAsync("vision/v2.1/ocr?language=en&detectOrientation=false", cancellationToken, content, true);

                if (dataResponse != null)
                {
                    var jsonDataString = await dataResponse.ReadAsStringAsync();

                    OcrObjectRootResponseContract responseContent = JsonConvert.DeserializeObject<OcrObjectRootResponseContract>(jsonDataString);
                      
                    return responseContent;
                }
            }
            catch (Exception)
            {

            }

            return null;
        }
    }
}
