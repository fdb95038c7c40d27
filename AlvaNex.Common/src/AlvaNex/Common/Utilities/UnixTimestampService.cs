/*
 * Converts between Unix seconds and DateTime, giving back times in local time.
 */
using System;
using AlvaNex.Common.Utilities.Abstractions;

namespace AlvaNex.Common.Utilities
{
    public class UnixTimestampService : IUnixTimestampService
    {
        public DateTime ConvertToLocalTime(long unixTimestamp)
        {
            return DateTimeOffset.FromUnixTimeSeconds(unixTimestamp).LocalDateTime;
        }

        public long ConvertToUnix(DateTime dateTime)
        {
            // A DateTime of Unspecified kind is taken as local time, and fractions of a second are
            // dropped.
            return new DateTimeOffset(dateTime).ToUnixTimeSeconds();
        }
    }
}
