// Stand-in for Plugin.DeviceInfo: the app imports the namespace but uses nothing from it.
namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
    }
}
