// Stand-in for Plugin.Multilingual: the app's current language, which resource lookups follow.
using System;
using System.Globalization;

namespace Plugin.Multilingual
{
    public interface IMultilingual
    {
        CultureInfo CurrentCultureInfo { get; set; }
    }

    public static class CrossMultilingual
    {
        private static readonly Lazy<IMultilingual> _current = new Lazy<IMultilingual>(() => new Multilingual());

        public static IMultilingual Current => _current.Value;

        /// <summary>Starts with the device's UI culture; setting it makes it the culture of every thread.</summary>
        private sealed class Multilingual : IMultilingual
        {
            private CultureInfo _culture = CultureInfo.CurrentUICulture;

            public CultureInfo CurrentCultureInfo
            {
                get => _culture;
                set
                {
                    _culture = value ?? throw new ArgumentNullException(nameof(value));
                    CultureInfo.CurrentUICulture = value;
                    CultureInfo.CurrentCulture = value;
                    CultureInfo.DefaultThreadCurrentUICulture = value;
                    CultureInfo.DefaultThreadCurrentCulture = value;
                }
            }
        }
    }
}
