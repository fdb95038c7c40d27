/*
 * Contract for app-level settings and platform actions. It covers typed key values, first-run
 * flags and string preferences. It also opens a shop link or the app settings, dials a number,
 * composes email and supplies application info text.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace AlvaNex.Managers
{
    public interface ISettingsManager
    {
        void SetValue<T>(string key, T value);

        T GetValue<T>(string key);
   
        Task OpenShop(string uri);
        
        bool IsNotFirstRun(string key);
        
        void SetToNotFirstRun(string key);
        
        void OpenAppSettings();
        
        void TryOpenAsync(string phoneNumber);
        
        void ComposeEmail(EmailMessage message);
        
        string ApplicationInfo
        {
            get;
        }
        
        void SetPreference(string key, string value);
        
        string GetPreference(string key, string value);
        
        void RemovePreference(string key);
    }
}
