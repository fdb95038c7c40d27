/*
 * Holds the switch 2 setting as the codes 0 and 1, each with a localized description looked up on
 * AppResources.
 */
using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.Pumps
{
    /// <remarks>
    /// class is 100% compatible with ControlUnit EXTERNAL_PUMP_MODUL_A_SWITCH_2_VALUE
    /// </remarks>
    public enum PumpModulASwitch2Value
    {
        /// <summary>
        /// Zero, the enum's default, selects extern off.
        /// </summary>
        [Display(Description = nameof(AppResources.Pump_Switch_ExternOff),
            ResourceType = typeof(AppResources))]
        ExternOff = 0x00000000,

        [Display(Description = nameof(AppResources.Pump_Switch_ExternOn),
            ResourceType = typeof(AppResources))]
        ExternOn = 0x00000001,
    }
}
