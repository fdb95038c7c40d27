// Stand-in for Microsoft.AppCenter (Analytics): tracked events are kept in memory instead of being sent.
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        /// <summary>Every tracked event name with its properties, in order.</summary>
        public static ConcurrentQueue<KeyValuePair<string, IDictionary<string, string>>> TrackedEvents { get; } =
            new ConcurrentQueue<KeyValuePair<string, IDictionary<string, string>>>();

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            TrackedEvents.Enqueue(new KeyValuePair<string, IDictionary<string, string>>(name, properties));
        }
    }
}
