namespace AlvaNex.Services
{
    public interface IOperatingSystemInformationService
    {
        /// <summary>
        /// The OS version's major number as a string; on Android this is the API level.
        /// </summary>
        string GetOsVersion();
    }
}
