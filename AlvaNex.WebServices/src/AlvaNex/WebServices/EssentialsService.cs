/*
 * Thin pass-throughs to Xamarin.Essentials for the settings screen, the version string, launching
 * URIs, composing email, opening a browser and reading or writing string preferences.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace AlvaNex.WebServices
{
    public class EssentialsService : IEssentialsService
    {
        public void ShowSettingsUi() => AppInfo.ShowSettingsUI();

        /// <summary>
        /// Because this is async void, callers cannot await it or see its exceptions, and the bool
        /// from TryOpenAsync is dropped.
        /// </summary>
        public async void TryOpenAsync(string phoneNumber) => await Launcher.TryOpenAsync(phoneNumber);

        public async void ComposeEmail(EmailMessage message) => await Email.ComposeAsync(message);

        public string ShowAppInfoVersion() => AppInfo.VersionString;

        public Task OpenAsync(string uri, BrowserLaunchMode browserLaunchMode) => Browser.OpenAsync(uri, browserLaunchMode);


        public void SetPreference(string key, string value) => Preferences.Set(key, value);


        /// <summary>
        /// The second argument is the default returned when the key has no stored value.
        /// </summary>
        public string GetPreference(string key, string value) => Preferences.Get(key, value);

        public void RemovePreference(string key) => Preferences.Remove(key);
    }
}
