/*
 * Holds the overall system state as uint codes 0 to 2, with zero meaning Ok.
 */
namespace AlvaNex.Common.Enum.Dismessa
{
    public enum SystemStatus : uint
    {
        Ok = 0,
        Warning = 1,
        Alarm = 2
    }
}
