/*
 * Holds the lock state as uint codes; zero, also the default, means unlocked.
 */
namespace AlvaNex.Common.Enum.Dismessa
{
    public enum ButtonLock : uint
    {
        Unlocked = 0,
        Locked = 1
    }
}
