using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.BluetoothLE;

namespace AlvaNex.ProtocolServices.Abstractions
{
    public interface IBleAdapterService
    {
        Task<IDevice> GetKnownDeviceAsync(Guid deviceId);

        /// <summary>
        /// Devices connected to this phone that offer the given service.
        /// </summary>
        Task<IEnumerable<IDevice>> GetConnectedDevices(Guid serviceUuid);
    }
}
