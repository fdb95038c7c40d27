/*
 * A single flag telling whether the platform is iOS.
 */
namespace AlvaNex.Services
{
    public interface IDeviceInfoService
    {
        bool IsIos { get; }
    }
}
