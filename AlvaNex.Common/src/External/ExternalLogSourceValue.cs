/*
 * Holds the log source codes 0 to 3; zero, the default, is UnknownLogSource.
 */
namespace AlvaNex.Common.Enum.External
{
    public enum ExternalLogSourceValue
    {
        UnknownLogSource = 0,
        NoLogSource = 1,
        External = 2,
        Internal = 3,
    }
}
