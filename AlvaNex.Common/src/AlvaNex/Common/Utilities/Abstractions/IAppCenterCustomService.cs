using System;
using System.Collections.Generic;

namespace AlvaNex.Common.Utilities.Abstractions
{
    /// <summary>
    /// Usage and error telemetry of the app.
    /// </summary>
    public interface IAppCenterCustomService
    {
        void TrackEvent(string name, Dictionary<string, string> properties = null);

        void TrackError(Exception exception, Dictionary<string, string> properties);
    }
}
