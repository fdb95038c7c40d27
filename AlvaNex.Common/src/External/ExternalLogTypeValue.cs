/*
 * Holds the log type codes 0 to 5; zero, the default, is UnknownLogType.
 */
namespace AlvaNex.Common.Enum.External
{
    public enum ExternalLogTypeValue
    {

        UnknownLogType = 0,
        NoLogType = 1,
        Info = 2,
        Warning = 3,
        Alarm = 4,
        Failure = 5,
    }
}
