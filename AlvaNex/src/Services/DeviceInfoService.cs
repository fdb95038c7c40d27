/*
 * Reports whether the app runs on iOS by comparing the Xamarin.Forms runtime platform with
 * Device.iOS.
 */
using Plugin.DeviceInfo;
using Xamarin.Forms;

namespace AlvaNex.Services
{
    public class DeviceInfoService : IDeviceInfoService
    {
        public bool IsIos
        {
            get => Device.RuntimePlatform == Device.iOS;
        }
    }
}
