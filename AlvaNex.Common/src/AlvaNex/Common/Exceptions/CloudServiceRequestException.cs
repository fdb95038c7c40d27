using System;

namespace AlvaNex.Common.Exceptions
{
    /// <summary>
    /// A request to the firmware cloud storage failed.
    /// </summary>
    public class CloudServiceRequestException : Exception
    {
        public CloudServiceRequestException(string message) : base(message) { }
    }
}
