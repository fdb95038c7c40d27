using Xamarin.Essentials;

namespace AlvaNex.Managers
{
    /// <summary>
    /// Keeps the settings in the platform preferences, so they survive an app restart.
    /// </summary>
    public class SettingsService : ISettingsService
    {
        public string GetValue(string key)
        {
            return Preferences.Get(key, (string)null);
        }

        public void SetValue(string key, string value)
        {
            if (value == null)
                Preferences.Remove(key);
            else
                Preferences.Set(key, value);
        }
    }
}
