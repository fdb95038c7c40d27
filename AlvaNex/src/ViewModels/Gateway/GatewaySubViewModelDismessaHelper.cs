/*
 * Decides whether a Bluetooth LE device counts as a Dismessa device by combining a name check with
 * a service check.
 */
using System;
using System.Threading.Tasks;
using AlvaNex.Managers.Extensions;
using AlvaNex.Managers.Abstractions;
using AlvaNex.ViewModels.Abstractions;
using Plugin.BluetoothLE;

namespace AlvaNex.ViewModels.Gateway
{
    public class GatewaySubViewModelDismessaHelper : IGatewaySubViewModelDismessaHelper
    {
        private readonly IBleBratevelCustomServiceManager _bleBratevelCustomServiceManager;
        
        public GatewaySubViewModelDismessaHelper(IBleBratevelCustomServiceManager bleBratevelCustomServiceManager)
        {
            _bleBratevelCustomServiceManager = bleBratevelCustomServiceManager;
        }
        
        public async virtual Task<bool> IsDismessaDeviceAsync(IDevice device)
        {
            try
            {
                // The name test runs first and short-circuits, so only devices that pass it are
                // probed for the service whose id comes from _bleBratevelCustomServiceManager.
                if (!device.IsDismessaDeviceByNameIdentifier())
                    return false;
                
                return await device.IsDismessaDeviceByKnownServiceAsync(_bleBratevelCustomServiceManager.GetServiceId());
                
            }
            catch (Exception)
            {
                // Any exception from either check is reported as false, so callers only ever get a
                // yes or no answer.
                return false;
            }
        }
    }
}
