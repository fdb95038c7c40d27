/*
 * Gathers the permission check and request calls and two geolocator flags behind one interface;
 * PermissionsService uses the two permission calls.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace AlvaNex.Services
{
    public interface ICrossService
    {
        Task<PermissionStatus> GetCrossPermissionsStatusAsync(Permission permission);

        Task<Dictionary<Permission, PermissionStatus>> RequestCrossPermissionsAsync(Permission permission);

        bool GetGeoLocatorAvailability();

        bool GetGeoLocatorStatus();
    }
}
