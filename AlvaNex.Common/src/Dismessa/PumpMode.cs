/*
 * Holds the pump mode as uint codes: zero is Off and one is Auto.
 */
namespace AlvaNex.Common.Enum.Dismessa
{
    public enum PumpMode : uint
    {
        Off = 0,
        Auto = 1
    }
}
