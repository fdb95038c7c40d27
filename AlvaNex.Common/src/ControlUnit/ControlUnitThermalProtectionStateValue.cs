/*
 * Holds the two thermal protection states as the numbers 0 and 1. Each member's Display attribute
 * gives a localized description from AppResources.
 */
using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.ControlUnit
{
    /// <remarks>
    /// class is 100% compatible with ControlUnit EXTERNAL_CONTROL_UNIT_THERMAL_PROTECTION_STATE_VALUE
    /// </remarks>
    public enum ControlUnitThermalProtectionStateValue
    {
        /// <summary>
        /// Zero is the enum's default, so an unset field reads as Disabled.
        /// </summary>
        [Display(Description = nameof(AppResources.ControlUnit_ThermalProtectionStateValue_Disabled),
            ResourceType = typeof(AppResources))]
        Disabled = 0,

        [Display(Description = nameof(AppResources.ControlUnit_ThermalProtectionStateValue_Enabled),
            ResourceType = typeof(AppResources))]
        Enabled = 1,
    }
}
