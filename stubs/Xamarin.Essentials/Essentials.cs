// Stand-in for Xamarin.Essentials (the phone's part): the members the app calls, answered from PhoneStandIn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        None,
        Internet
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted
    }

    public class EmailMessage
    {
        public string Subject { get; set; }

        public string Body { get; set; }

        public List<string> To { get; set; }
    }

    public static class Connectivity
    {
        /// <summary>
        /// Read from PhoneStandIn.NetworkAvailable here, while Xamarin.Essentials reports the
        /// phone's actual network state.
        /// </summary>
        public static NetworkAccess NetworkAccess => PhoneStandIn.NetworkAvailable ? NetworkAccess.Internet : NetworkAccess.None;
    }

    public static class FileSystem
    {
        public static string AppDataDirectory => Folder("files");

        public static string CacheDirectory => Folder("cache");

        private static string Folder(string name)
        {
            var path = Path.Combine(PhoneStandIn.DataFolder, name);
            Directory.CreateDirectory(path);
            return path;
        }
    }

    public static class AppInfo
    {
        public static string VersionString => PhoneStandIn.AppVersion;

        /// <summary>
        /// Only counts the request in this stub; Xamarin.Essentials opens the app's page in the
        /// phone's settings.
        /// </summary>
        public static void ShowSettingsUI() => PhoneStandIn.SettingsScreenRequests++;
    }

    public static class Launcher
    {
        /// <summary>The phone opens any absolute URI (tel:, https:, mailto: ...).</summary>
        public static Task<bool> TryOpenAsync(string uri)
        {
            PhoneStandIn.Record(PhoneStandIn.LauncherRequests, uri);
            // Answers true for any absolute URI without opening it; Xamarin.Essentials opens it
            // only if an app on the phone can.
            return Task.FromResult(Uri.TryCreate(uri, UriKind.Absolute, out _));
        }
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            // Only records the message; Xamarin.Essentials opens the phone's mail composer.
            PhoneStandIn.Record(PhoneStandIn.ComposedEmails, message);
            return Task.CompletedTask;
        }
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            // Only records the request; Xamarin.Essentials opens a browser.
            PhoneStandIn.Record(PhoneStandIn.BrowserRequests, (uri, launchMode));
            return Task.CompletedTask;
        }
    }

    public static class Preferences
    {
        private static readonly object Gate = new object();

        private static string FilePath => Path.Combine(PhoneStandIn.DataFolder, "preferences.json");

        public static string Get(string key, string defaultValue)
        {
            lock (Gate)
            {
                return Load().TryGetValue(key, out var value) ? value : defaultValue;
            }
        }

        /// <summary>A null value removes the key.</summary>
        public static void Set(string key, string value)
        {
            lock (Gate)
            {
                var values = Load();
                if (value == null)
                {
                    values.Remove(key);
                }
                else
                {
                    values[key] = value;
                }
                File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
            }
        }

        public static void Remove(string key) => Set(key, null);

        private static Dictionary<string, string> Load()
        {
            return File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }
    }

    public static class MainThread
    {
        /// <summary>Runs on Xamarin.Forms' main thread (the host's queue), inline when already there.</summary>
        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask)
        {
            if (!Device.IsInvokeRequired)
            {
                return funcTask();
            }

            var done = new TaskCompletionSource<bool>();
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await funcTask();
                    done.SetResult(true);
                }
                catch (Exception ex)
                {
                    done.SetException(ex);
                }
            });
            return done.Task;
        }
    }
}
