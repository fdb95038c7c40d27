/*
 * Holds the relay function codes with explicit values: a contiguous run from 0x00 to 0x0A (0 to
 * 10) plus 0xFF (255). Each member's Display Description is an AppResources key written with
 * nameof, which DisplayAttribute.GetDescription turns into localized text.
 */
using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.Pumps
{
    /// <remarks>
    /// class is 100% compatible with ControlUnit EXTERNAL_PUMP_RELAY_FUNCTION_VALUE
    /// </remarks>
    public enum PumpRelayFunctionValue
    {
        /// <summary>
        /// Zero is the enum's default, so an unset field reads as no function rather than not
        /// configured.
        /// </summary>
        [Display(Description = nameof(AppResources.Pump_RelayFunction_NoFunction),
            ResourceType = typeof(AppResources))]
        No_function = 0x00000000,

        [Display(Description = nameof(AppResources.Pump_RelayFunction_RunningRelay),
            ResourceType = typeof(AppResources))]
        Running_Relay = 0x00000001,

        [Display(Description = nameof(AppResources.Pump_RelayFunction_LubricationRelay),
            ResourceType = typeof(AppResources))]
        Lubrication_Relay = 0x00000002,

        [Display(Description = nameof(AppResources.Pump_RelayFunction_Limit1Relay),
            ResourceType = typeof(AppResources))]
        Limit_1_Relay = 0x00000003,

        [Display(Description = nameof(AppResources.Pump_RelayFunction_Limit2Relay),
            ResourceType = typeof(AppResources))]
        Limit_2_Relay = 0x00000004,

        [Display(Description = nameof(AppResources.Pump_RelayFunction_WarningRelay),
            ResourceType = typeof(AppResources))]
        Warning_Relay = 0x00000005,

        [Display(Description = nameof(AppResources.Pump_RelayFunction_AlarmRelay),
            ResourceType = typeof(AppResources))]
        Alarm_Relay = 0x00000006,

        [Display(Description = nameof(AppResources.Pump_RelayFunction_FaultRelay),
            ResourceType = typeof(AppResources))]
        Fault_Relay = 0x00000007,

        [Display(Description = nameof(AppResources.Pump_RelayFunction_OperatingRelay),
            ResourceType = typeof(AppResources))]
        Operating_Relay = 0x00000008,

        [Display(Description = nameof(AppResources.Pump_RelayFunction_ReadRelay),
            ResourceType = typeof(AppResources))]
        Ready_Relay = 0x00000009,

        /// <summary>
        /// 0x0A is 10 and closes the contiguous run; the codes 11 to 254 have no member, and
        /// Enum.IsDefined returns false for them.
        /// </summary>
        [Display(Description = nameof(AppResources.Pump_RelayFunction_BusControlledRelay),
            ResourceType = typeof(AppResources))]
        Bus_controlled_Relay = 0x0000000A,

        /// <summary>
        /// Not configured uses 0xFF (255), the highest byte value, which keeps it apart from the
        /// function codes 0 to 10.
        /// </summary>
        [Display(Description = nameof(AppResources.Pump_RelayFunction_NotConfigured),
            ResourceType = typeof(AppResources))]
        Not_configured = 0x000000FF,
    }
}
