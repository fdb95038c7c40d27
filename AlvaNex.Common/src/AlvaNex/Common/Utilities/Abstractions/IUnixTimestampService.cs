using System;

namespace AlvaNex.Common.Utilities.Abstractions
{
    public interface IUnixTimestampService
    {
        /// <summary>
        /// Seconds since 1970-01-01 UTC as local time.
        /// </summary>
        DateTime ConvertToLocalTime(long unixTimestamp);

        /// <summary>
        /// Seconds since 1970-01-01 UTC; an unspecified kind counts as local time.
        /// </summary>
        long ConvertToUnix(DateTime dateTime);
    }
}
