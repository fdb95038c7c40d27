namespace AlvaNex.Managers
{
    /// <summary>
    /// Persistent string store by key; an unknown key reads as null.
    /// </summary>
    public interface ISettingsService
    {
        string GetValue(string key);

        /// <summary>
        /// A null value removes the key.
        /// </summary>
        void SetValue(string key, string value);
    }
}
