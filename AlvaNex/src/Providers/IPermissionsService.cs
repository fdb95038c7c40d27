using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace AlvaNex.Providers
{
    public interface IPermissionsService
    {
        /// <summary>
        /// True when the permission is granted, asking the user first if it is not yet.
        /// </summary>
        Task<bool> RequestDevicePermission(Permission permission);
    }
}
