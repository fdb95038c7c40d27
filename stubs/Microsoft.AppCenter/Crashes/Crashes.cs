// Stand-in for Microsoft.AppCenter (Crashes): tracked errors are kept in memory instead of being sent.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        /// <summary>Every tracked error with its properties, in order.</summary>
        public static ConcurrentQueue<KeyValuePair<Exception, IDictionary<string, string>>> TrackedErrors { get; } =
            new ConcurrentQueue<KeyValuePair<Exception, IDictionary<string, string>>>();

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            TrackedErrors.Enqueue(new KeyValuePair<Exception, IDictionary<string, string>>(exception, properties));
        }
    }
}
