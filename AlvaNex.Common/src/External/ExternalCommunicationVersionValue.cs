/*
 * Version1 gets the implicit value 1, the next after UnknownLevel at zero.
 */
namespace AlvaNex.Common.Enum.External
{
    public enum ExternalCommunicationVersionValue
    {
        UnknownLevel = 0,
        Version1,
    }
}
