using System;
using System.Collections.Generic;
using AlvaNex.Common.Utilities.Abstractions;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace AlvaNex.Services
{
    /// <summary>
    /// Sends usage events to App Center Analytics and handled errors to App Center Crashes.
    /// </summary>
    public class AppCenterCustomService : IAppCenterCustomService
    {
        public void TrackEvent(string name, Dictionary<string, string> properties = null)
        {
            Analytics.TrackEvent(name, properties);
        }

        public void TrackError(Exception exception, Dictionary<string, string> properties = null)
        {
            Crashes.TrackError(exception, properties);
        }
    }
}
