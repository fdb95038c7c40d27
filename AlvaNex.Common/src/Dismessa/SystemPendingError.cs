/*
 * Only zero, None, is named; any other uint can still be cast to an unnamed value.
 */
namespace AlvaNex.Common.Enum.Dismessa
{
    public enum SystemPendingError : uint
    {
        None = 0
    }
}
