/*
 * Thin wrapper over the Bluetooth LE plugin's adapter. It awaits the plugin's observables for a
 * known device by id and for the connected devices that offer a given service.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using AlvaNex.ProtocolServices.Abstractions;
using Plugin.BluetoothLE;

namespace AlvaNex.ProtocolServices
{
    public class BleAdapterService : IBleAdapterService
    {
        private readonly IAdapter _adapter;

        public BleAdapterService(IAdapter adapter)
        {
            _adapter = adapter;
        }

        public async Task<IDevice> GetKnownDeviceAsync(Guid deviceId)
        {
            return await _adapter.GetKnownDevice(deviceId);
        }

        public async Task<IEnumerable<IDevice>> GetConnectedDevices(Guid serviceUuid)
        {
            // Awaiting the observable yields its last emitted value.
            return await _adapter.GetConnectedDevices(serviceUuid);
        }
    }
}
