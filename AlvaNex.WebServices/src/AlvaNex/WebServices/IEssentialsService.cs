/*
 * Wraps Xamarin.Essentials device features behind one interface: the app settings screen, phone
 * dialing, email, the app version, opening a browser, and string preferences stored by key.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace AlvaNex.WebServices
{
    public interface IEssentialsService
    {
        void ShowSettingsUi();

        void TryOpenAsync(string phoneNumber);

        void ComposeEmail(EmailMessage message);

        string ShowAppInfoVersion();

        Task OpenAsync(string uri, BrowserLaunchMode browserLaunchMode);

        void SetPreference(string key, string value);

        string GetPreference(string key, string value);

        void RemovePreference(string key);
    }
}
