/*
 * The HTTP verbs that ITalrovelHttpClient.RequestAsync can be asked to send.
 */
namespace AlvaNex.WebServices.Abstractions
{
    public enum HttpRequestType
    {
        Get,
        Post,
        Put,
        Delete
    }
}
