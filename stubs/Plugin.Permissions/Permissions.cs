// Stand-in for Plugin.Permissions (the phone's permission prompts): the host decides each answer, Granted unless set.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Camera,
        Location,
        Storage
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted
    }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);

        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }
}

namespace Plugin.Permissions
{
    using Plugin.Permissions.Abstractions;

    public class PermissionsImplementation : IPermissions
    {
        /// <summary>Status of each permission on the phone (and the user's answer when asked); missing = Granted.</summary>
        public Dictionary<Permission, PermissionStatus> Statuses { get; } = new Dictionary<Permission, PermissionStatus>();

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            lock (Statuses)
            {
                return Task.FromResult(Statuses.TryGetValue(permission, out var status) ? status : PermissionStatus.Granted);
            }
        }

        /// <summary>
        /// Shows no prompt and changes no status, unlike Plugin.Permissions, which asks the user;
        /// each answer is simply what CheckPermissionStatusAsync gives.
        /// </summary>
        public async Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var result = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions.Distinct())
            {
                result[permission] = await CheckPermissionStatusAsync(permission);
            }
            return result;
        }
    }

    public static class CrossPermissions
    {
        public static IPermissions Current { get; set; } = new PermissionsImplementation();
    }
}
