/*
 * Decides asynchronously whether a found Bluetooth LE device is a Dismessa device.
 */
using System.Threading.Tasks;
using Plugin.BluetoothLE;

namespace AlvaNex.ViewModels.Gateway
{
    public interface IGatewaySubViewModelDismessaHelper
    {
        Task<bool> IsDismessaDeviceAsync(IDevice device);
    }
}
