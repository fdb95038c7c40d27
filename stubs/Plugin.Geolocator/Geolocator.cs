// Stand-in for Plugin.Geolocator (the phone's location service): availability and on/off as the host sets them.
namespace Plugin.Geolocator.Abstractions
{
    public interface IGeolocator
    {
        bool IsGeolocationAvailable { get; }

        bool IsGeolocationEnabled { get; }
    }
}

namespace Plugin.Geolocator
{
    using Plugin.Geolocator.Abstractions;

    public class GeolocatorImplementation : IGeolocator
    {
        public bool IsGeolocationAvailable { get; set; } = true;

        public bool IsGeolocationEnabled { get; set; } = true;
    }

    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; set; } = new GeolocatorImplementation();
    }
}
