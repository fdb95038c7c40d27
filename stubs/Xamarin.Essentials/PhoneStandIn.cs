// Stand-in for Xamarin.Essentials (the phone's part): what the phone host sets, and what the app asked the phone to open.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Filled by the phone host. Preferences live in DataFolder/preferences.json, FileSystem folders under DataFolder.
    /// </summary>
    public static class PhoneStandIn
    {
        private static string _dataFolder = Path.Combine(Path.GetTempPath(), "alvanex-phone");

        public static string DataFolder
        {
            get
            {
                Directory.CreateDirectory(_dataFolder);
                return _dataFolder;
            }
            set => _dataFolder = Path.GetFullPath(value);
        }

        public static bool NetworkAvailable { get; set; } = true;

        public static string AppVersion { get; set; } = Assembly.GetEntryAssembly()?.GetName().Version?.ToString(3);

        /// <summary>Culture name of the phone's language and region, e.g. "de-CH".</summary>
        public static string Region
        {
            get => CultureInfo.CurrentCulture.Name;
            set
            {
                var culture = new CultureInfo(value);
                CultureInfo.DefaultThreadCurrentCulture = culture;
                CultureInfo.DefaultThreadCurrentUICulture = culture;
                CultureInfo.CurrentCulture = culture;
                CultureInfo.CurrentUICulture = culture;
            }
        }

        public static List<string> LauncherRequests { get; } = new List<string>();

        public static List<EmailMessage> ComposedEmails { get; } = new List<EmailMessage>();

        public static List<(string Uri, BrowserLaunchMode Mode)> BrowserRequests { get; } = new List<(string Uri, BrowserLaunchMode Mode)>();

        public static int SettingsScreenRequests { get; internal set; }

        internal static void Record<T>(List<T> list, T item)
        {
            lock (list)
            {
                list.Add(item);
            }
        }
    }
}
