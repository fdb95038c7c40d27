/*
 * Holds the pump state as uint codes 0 to 3; zero, the default, is NotRunning.
 */
namespace AlvaNex.Common.Enum.Dismessa
{
    public enum PumpStatus : uint
    {
        NotRunning = 0,
        Running = 1,
        Error = 2,
        Warning = 3
    }
}
