/*
 * Holds the access level codes 0 to 4; zero, the default, is UnknownLevel.
 */
namespace AlvaNex.Common.Enum.External
{
    public enum ExternalAccessLevelValue
    {
        UnknownLevel = 0,
        Dev = 1,
        Manufact = 2,
        Service = 3,
        User = 4,
    }
}
