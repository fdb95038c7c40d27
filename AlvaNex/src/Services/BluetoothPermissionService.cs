using System.Threading.Tasks;
using Plugin.Permissions;
using Xamarin.Essentials;
using PluginPermission = Plugin.Permissions.Abstractions.Permission;
using PluginPermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;

namespace AlvaNex.Services
{
    /// <summary>
    /// Asks the phone for the nearby-devices permission, which the permission plugin covers with
    /// its location permission (the one BLE scanning needs), and reports it as an Essentials status.
    /// </summary>
    public class BluetoothPermissionService : IBluetoothPermissionService
    {
        public async Task<PermissionStatus> GetStatus()
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(PluginPermission.Location);
            if (status != PluginPermissionStatus.Granted)
            {
                var response = await CrossPermissions.Current.RequestPermissionsAsync(PluginPermission.Location);
                status = response[PluginPermission.Location];
            }

            return status switch
            {
                PluginPermissionStatus.Granted => PermissionStatus.Granted,
                PluginPermissionStatus.Denied => PermissionStatus.Denied,
                _ => PermissionStatus.Unknown
            };
        }
    }
}
