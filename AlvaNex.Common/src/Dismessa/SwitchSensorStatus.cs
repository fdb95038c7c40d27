/*
 * Holds the switch sensor state as a uint: zero means off and one means on.
 */
namespace AlvaNex.Common.Enum.Dismessa
{
    public enum SwitchSensorStatus : uint
    {
        Off = 0,
        On = 1
    }
}
