/*
 * Holds the switch 3 setting as the codes 0 and 1 with localized descriptions. PumpPowerLimitValue
 * uses the same member names and numbers but is a separate type, so converting between them needs
 * an explicit cast.
 */
using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.Pumps
{
    /// <remarks>
    /// class is 100% compatible with ControlUnit EXTERNAL_PUMP_MODUL_A_SWITCH_3_VALUE
    /// </remarks>
    public enum PumpModulASwitch3Value
    {
        [Display(Description = nameof(AppResources.Pump_Switch_PowerLimitOff),
            ResourceType = typeof(AppResources))]
        PowerLimitOff = 0x00000000,

        [Display(Description = nameof(AppResources.Pump_Switch_PowerLimitOn),
            ResourceType = typeof(AppResources))]
        PowerLimitOn = 0x00000001,
    }
}
