namespace AlvaNex.Common.Utilities.Abstractions
{
    /// <summary>
    /// Persistent key/value settings; a missing key reads as null.
    /// </summary>
    public interface ISettingsService
    {
        string GetValue(string key);

        void SetValue(string key, string value);
    }
}
