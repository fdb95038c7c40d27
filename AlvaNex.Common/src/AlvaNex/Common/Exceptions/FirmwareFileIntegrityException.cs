using System;

namespace AlvaNex.Common.Exceptions
{
    /// <summary>
    /// A downloaded firmware file failed its integrity check or could not be checked.
    /// </summary>
    public class FirmwareFileIntegrityException : Exception
    {
        public FirmwareFileIntegrityException(Exception innerException, string message) : base(message, innerException) { }
    }
}
