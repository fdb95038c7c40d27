using System;

namespace AlvaNex.Common.Exceptions
{
    /// <summary>
    /// Talking to a Dismessa (eControl) device failed.
    /// </summary>
    public class DismessaDeviceException : Exception
    {
        public DismessaDeviceException(string message) : base(message) { }
    }
}
