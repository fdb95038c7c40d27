/*
 * Extension methods on a BLE device that recognize target devices, either by name or by finding a
 * known GATT service, and fetch a characteristic without throwing.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Plugin.BluetoothLE;

namespace AlvaNex.Managers.Extensions
{
    internal static class DismessaDeviceExtensions
    {
        internal static bool IsDismessaDeviceByNameIdentifier(this IDevice device)
        {
            // Lower-casing both the name and each of the three substrings makes the Contains
            // checks case-insensitive.
            var deviceName = device.Name.ToLower();
            return deviceName.Contains("eControl".ToLower()) || deviceName.Contains("dismessa".ToLower()) || deviceName.Contains("raspberrypi".ToLower());
        }

        internal static async Task<IGattService> GetDismessaKnownService(this IDevice device, string dismessaServiceId)
        {
            // Starts a connection when needed, then asks for the service by the parsed id;
            // Guid.Parse throws on a malformed id string.
            if(device.Status != ConnectionStatus.Connected)
            {
                device.Connect();
            }
            
            return await device.GetKnownService(Guid.Parse(dismessaServiceId));
        }
        
        internal static async Task<bool> IsDismessaDeviceByKnownServiceAsync(this IDevice device, string dismessaServiceId)
        {
            return await device.GetDismessaKnownService(dismessaServiceId) != null;
        }
        
        /// <summary>
        /// Returns null both when the service is absent and when any exception is raised during the
        /// lookup, so callers only need a null check.
        /// </summary>
        internal static async Task<IGattCharacteristic> TryGetCharacteristicAsync(this IDevice device, Guid serviceGuid, Guid[] characteristicIds)
        {
            try
            {
                var service = await device.GetKnownService(serviceGuid);
                if (service != null)
                {
                    var characteristic = await device.GetKnownCharacteristics(serviceGuid, characteristicIds);
                    return characteristic;
                }

                return null;
            }
            catch (Exception)
            {
                // Ignored.
            }

            return null;
        }
    }
}
