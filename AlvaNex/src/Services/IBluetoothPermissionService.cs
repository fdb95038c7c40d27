using System.Threading.Tasks;
using Xamarin.Essentials;

namespace AlvaNex.Services
{
    public interface IBluetoothPermissionService
    {
        /// <summary>
        /// Status of the runtime Bluetooth permission that Android API 31 and above needs.
        /// </summary>
        Task<PermissionStatus> GetStatus();
    }
}
