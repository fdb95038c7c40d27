/*
 * Turns JSON text into an object of the requested type.
 */
namespace AlvaNex.ProtocolServices.Abstractions
{
    public interface IJsonService
    {
        T DeserializeObject<T>(string json);
    }
}
