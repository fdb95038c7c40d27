using AlvaNex.Common.Utilities.Abstractions;
using Xamarin.Essentials;

namespace AlvaNex.Common.Utilities
{
    /// <summary>
    /// Keeps the settings in the phone's preferences; a null value removes the key.
    /// </summary>
    public class SettingsService : ISettingsService
    {
        public string GetValue(string key)
        {
            return Preferences.Get(key, null);
        }

        public void SetValue(string key, string value)
        {
            Preferences.Set(key, value);
        }
    }
}
