/*
 * Holds the switch 1 setting as the codes 0 and 1, each with a localized description looked up on
 * AppResources.
 */
using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.Pumps
{
    /// <remarks>
    /// class is 100% compatible with ControlUnit EXTERNAL_PUMP_MODUL_A_SWITCH_1_VALUE
    /// </remarks>
    public enum PumpModulASwitch1Value
    {
        /// <summary>
        /// Zero, the enum's default, selects the fault signal.
        /// </summary>
        [Display(Description = nameof(AppResources.Pump_Switch_FaultSignal),
            ResourceType = typeof(AppResources))]
        FaultSignal = 0x00000000,

        [Display(Description = nameof(AppResources.Pump_Switch_OperationSignal),
            ResourceType = typeof(AppResources))]
        OperationSignal = 0x00000001,
    }
}
