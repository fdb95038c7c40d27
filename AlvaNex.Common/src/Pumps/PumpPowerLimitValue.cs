/*
 * Holds the power limit state as the codes 0 and 1. Its members match PumpModulASwitch3Value by
 * name and value but use Pump_PowerLimit resource keys.
 */
using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.Pumps
{
    /// <remarks>
    /// class is 100% compatible with ControlUnit EXTERNAL_PUMP_POWER_LIMIT_VALUE
    /// </remarks>
    public enum PumpPowerLimitValue
    {
        /// <summary>
        /// Zero, the default, is off.
        /// </summary>
        [Display(Description = nameof(AppResources.Pump_PowerLimit_PowerLimitOff),
            ResourceType = typeof(AppResources))]
        PowerLimitOff = 0x00000000,

        [Display(Description = nameof(AppResources.Pump_PowerLimit_PowerLimitOn),
            ResourceType = typeof(AppResources))]
        PowerLimitOn = 0x00000001,
    }
}
