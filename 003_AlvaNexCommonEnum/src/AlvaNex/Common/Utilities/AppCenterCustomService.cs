using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using AlvaNex.Common.Utilities.Abstractions;

namespace AlvaNex.Common.Utilities
{
    /// <summary>
    /// Writes each event and error with its properties to the trace listeners.
    /// </summary>
    public class AppCenterCustomService : IAppCenterCustomService
    {
        public void TrackEvent(string name, Dictionary<string, string> properties = null)
        {
            Trace.WriteLine($"Event: {name}{Format(properties)}");
        }

        public void TrackError(Exception exception, Dictionary<string, string> properties)
        {
            Trace.WriteLine($"Error: {exception}{Format(properties)}");
        }

        private static string Format(Dictionary<string, string> properties)
        {
            return properties == null || properties.Count == 0
                ? string.Empty
                : " (" + string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}")) + ")";
        }
    }
}
