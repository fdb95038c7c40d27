/*
 * Puts a settings store and an essentials service behind one manager. Typed values are saved as
 * strings and converted back on read, and first-run flags are booleans in the same store. Calls
 * for the settings screen, phone, email, app version and preferences pass straight through to the
 * essentials service. OpenShop shows an alert and retries with the system-preferred browser if the
 * external launch throws.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.ProtocolServices;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Managers.Abstractions;
using Plugin.Connectivity.Abstractions;
using Xamarin.Essentials;
using Plugin.Connectivity;
using AlvaNex.WebServices;

namespace AlvaNex.Managers
{
    public class SettingsManager : ManagerBase, ISettingsManager
    {
        private readonly ISettingsService _settingsService;
        private readonly IEssentialsService _essentialsService;
        private readonly IUserDialogs _userDialogs;

        public SettingsManager(
            IConnectivity connectivity,
            IServiceEntityMapper mapper,
            ISettingsService settingsService,
            IEssentialsService essentialsService,
            IUserDialogs userDialogs)
            : base(connectivity, mapper)
        {
            _settingsService = settingsService;
            _essentialsService = essentialsService;
            _userDialogs = userDialogs;
        }

        public void SetValue<T>(string key, T value)
        {
            // Values are stored through ToString, and a null value stores null. For example,
            // SetValue("k", true) stores "True".
            _settingsService.SetValue(key, value?.ToString());
        }

        public T GetValue<T>(string key)
        {
            try
            {
                var value = _settingsService.GetValue(key);
                // Convert.ChangeType parses the stored text back, so "True" gives true for bool.
                // Any failure yields default(T), such as an unparseable string or null cast to a
                // value type.
                return (T)Convert.ChangeType(value, typeof(T));
            }
            catch (Exception)
            {
                return default;
            }
        }

        public async Task OpenShop(string uri)
        {
            try
            {
                // The task is discarded, so the catch sees only exceptions thrown before OpenAsync
                // returns it.
                _ = _essentialsService.OpenAsync(uri, BrowserLaunchMode.External);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                await _userDialogs.AlertAsync(null, ex.Message, AlvaNex.Localization.Resources.AppResources.Alert_Message_Control_Close);
                _ = _essentialsService.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
            }
        }

        public bool IsNotFirstRun(string key)
        {
            // A key that was never set or can't be read gives false, so it counts as a first run.
            return GetValue<bool>(key);
        }

        public void SetToNotFirstRun(string key)
        {
            SetValue(key, true);
        }

        public void OpenAppSettings()
        {
            _essentialsService.ShowSettingsUi();
        }

        public void TryOpenAsync(string phoneNumber)
        {
            _essentialsService.TryOpenAsync(phoneNumber);
        }

        public void ComposeEmail(EmailMessage message)
        {
            _essentialsService.ComposeEmail(message);
        }

        public string ApplicationInfo => _essentialsService.ShowAppInfoVersion();


        public void SetPreference(string key, string value)
        {
            _essentialsService.SetPreference(key, value);
        }

        public string GetPreference(string key, string value)
        {
            return _essentialsService.GetPreference(key, value);
        }

        public void RemovePreference(string key)
        {
            _essentialsService.RemovePreference(key);
        }
    }
}
