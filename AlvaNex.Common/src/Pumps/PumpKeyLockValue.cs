/*
 * Holds the key lock state as the explicit codes 0 and 1, each with a localized description from
 * AppResources.
 */
using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.Pumps
{
    /// <remarks>
    /// class is 100% compatible with ControlUnit EXTERNAL_PUMP_KEYLOCK_VALUE
    /// </remarks>
    public enum PumpKeyLockValue
    {
        /// <summary>
        /// Zero, also the default, means the keys are not locked.
        /// </summary>
        [Display(Description = nameof(AppResources.Pump_KeyLock_KeysNotLocked),
            ResourceType = typeof(AppResources))]
        KeysNotLocked = 0x00000000,

        [Display(Description = nameof(AppResources.Pump_KeyLock_KeysLocked),
            ResourceType = typeof(AppResources))]
        KeysLocked = 0x00000001,
    }
}
