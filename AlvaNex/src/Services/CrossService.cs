/*
 * Wraps the cross-platform permissions and geolocator plugins behind ICrossService. The
 * constructor captures both plugin instances once, and each method forwards a single check,
 * request or property read to them and returns the result unchanged.
 */
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AlvaNex.Services
{
    public class CrossService : ICrossService
    {
        private readonly IPermissions _permissions;
        private readonly IGeolocator _geoLocator;

        public CrossService()
        {
            _permissions = CrossPermissions.Current;
            _geoLocator = CrossGeolocator.Current;
        }

        public async Task<PermissionStatus> GetCrossPermissionsStatusAsync(Permission permission)
        {
            var result = await _permissions.CheckPermissionStatusAsync(permission);

            return result;
        }

        public async Task<Dictionary<Permission, PermissionStatus>> RequestCrossPermissionsAsync(Permission permission)
        {
            var result = await _permissions.RequestPermissionsAsync(permission);

            return result;
        }

        public bool GetGeoLocatorAvailability()
        {
            return _geoLocator.IsGeolocationAvailable;
        }

        /// <summary>
        /// Reports whether geolocation is switched on, which differs from availability: a device
        /// can support geolocation while it is disabled.
        /// </summary>
        public bool GetGeoLocatorStatus()
        {
            return _geoLocator.IsGeolocationEnabled;
        }
    }
}
