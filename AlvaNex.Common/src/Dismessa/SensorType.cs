/*
 * Holds the sensor kind as uint codes; zero, also the default, is Unknown.
 */
namespace AlvaNex.Common.Enum.Dismessa
{
    public enum SensorType : uint
    {
        Unknown = 0,
        Switch = 1,
        Pressure = 2
    }
}
