using System;

namespace AlvaNex.Services
{
    public class OperatingSystemInformationService : IOperatingSystemInformationService
    {
        /// <summary>
        /// The major number of the version the runtime reports for the OS it runs on.
        /// </summary>
        public string GetOsVersion()
        {
            return Environment.OSVersion.Version.Major.ToString();
        }
    }
}
