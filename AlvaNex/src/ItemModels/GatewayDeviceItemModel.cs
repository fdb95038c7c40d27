using System;
using System.Linq;
using Plugin.BluetoothLE;
using Prism.Mvvm;

namespace AlvaNex.ItemModels
{
    /// <summary>
    /// A gateway found by the scan. TrySet copies the scanned device in; IsBratevelDevice is the
    /// app's device filter.
    /// </summary>
    public class GatewayDeviceItemModel : BindableBase
    {
        /// <summary>
        /// Name parts of the devices the app works with: control units and ModulA / VariA(E) /
        /// Vivara pumps, and Dismessa / eControl units (which may advertise as raspberrypi).
        /// </summary>
        private static readonly string[] BratevelDeviceNames = { "BRATEVEL", "MODULA", "VARIA", "VIVARA", "DISMESSA", "ECONTROL", "RASPBERRYPI" };

        private string _name;
        private string _deviceUuid;

        public IDevice Device { get; private set; }

        public Guid Uuid { get; private set; }

        public byte[] ManufacturerData { get; private set; }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string DeviceUuid
        {
            get => _deviceUuid;
            set => SetProperty(ref _deviceUuid, value);
        }

        /// <summary>
        /// A known name part (case-insensitive), or, for a device without a name, manufacturer
        /// data starting with 0xC0 0x07.
        /// </summary>
        public bool IsBratevelDevice
        {
            get
            {
                if (!string.IsNullOrEmpty(Name))
                {
                    var name = Name.ToUpperInvariant();
                    return BratevelDeviceNames.Any(x => name.Contains(x));
                }

                return ManufacturerData != null && ManufacturerData.Length >= 2 && ManufacturerData[0] == 192 && ManufacturerData[1] == 7;
            }
        }

        /// <summary>
        /// Returns false, leaving the item as it was, when the result carries no device.
        /// </summary>
        public bool TrySet(IScanResult result)
        {
            if (result?.Device == null)
            {
                return false;
            }

            Device = result.Device;
            Uuid = result.Device.Uuid;
            ManufacturerData = result.AdvertisementData?.ManufacturerData;
            Name = result.Device.Name;
            DeviceUuid = result.Device.Uuid.ToString();
            return true;
        }
    }
}
