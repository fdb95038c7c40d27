/*
 * Checks a plugin permission through the cross service and asks the user only when it is not
 * already granted; true means granted in the end.
 */
using System.Threading.Tasks;
using AlvaNex.Services;
using Plugin.Permissions.Abstractions;

namespace AlvaNex.Providers
{
    public class PermissionsService : IPermissionsService
    {
        private readonly ICrossService _crossService;

        public PermissionsService(ICrossService crossService)
        {
            _crossService = crossService;
        }

        public async Task<bool> RequestDevicePermission(Permission permission)
        {
            if (await _crossService.GetCrossPermissionsStatusAsync(permission) == PermissionStatus.Granted)
            {
                return true;
            }

            var response = await _crossService.RequestCrossPermissionsAsync(permission);
            // A response with no entry for this permission counts as not granted, and so does any
            // status other than Granted.
            return response.TryGetValue(permission, out var status) && status == PermissionStatus.Granted;
        }
    }
}
