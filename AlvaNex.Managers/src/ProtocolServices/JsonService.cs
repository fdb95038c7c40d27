/*
 * Parses JSON text into an instance of the requested type through Newtonsoft.Json's JsonConvert.
 */
using AlvaNex.ProtocolServices.Abstractions;
using Newtonsoft.Json;

namespace AlvaNex.ProtocolServices
{
    public class JsonService : IJsonService
    {
        public T DeserializeObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
