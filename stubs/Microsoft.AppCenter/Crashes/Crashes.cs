// Stand-in for Microsoft.AppCenter (Crashes): tracked errors go nowhere (no crash service here).
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
        }
    }
}
