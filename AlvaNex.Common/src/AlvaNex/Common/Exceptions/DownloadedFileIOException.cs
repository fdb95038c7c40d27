using System;

namespace AlvaNex.Common.Exceptions
{
    /// <summary>
    /// A downloaded file could not be written to the phone.
    /// </summary>
    public class DownloadedFileIOException : Exception
    {
        public DownloadedFileIOException(Exception innerException, string message) : base(message, innerException) { }
    }
}
