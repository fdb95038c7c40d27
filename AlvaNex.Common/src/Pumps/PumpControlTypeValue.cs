/*
 * Holds the pump control modes as explicit codes 0 to 2, each with an AppResources key that
 * DisplayAttribute.GetDescription turns into localized text.
 */
using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.Pumps
{
    /// <remarks>
    /// class is 100% compatible with ControlUnit EXTERNAL_PUMP_CONTROL_TYPE_VALUE
    /// </remarks>
    public enum PumpControlTypeValue
    {
        /// <summary>
        /// Zero is also the enum's default, so an unset field reads as constant pressure.
        /// </summary>
        [Display(Description = nameof(AppResources.Pump_ControlType_ConstantPressure),
            ResourceType = typeof(AppResources))]
        ConstantPressure = 0x00000000,

        [Display(Description = nameof(AppResources.Pump_ControlType_ProportionalPressure),
            ResourceType = typeof(AppResources))]
        ProportionalPressure = 0x00000001,

        [Display(Description = nameof(AppResources.Pump_ControlType_ConstantSpeed),
            ResourceType = typeof(AppResources))]
        ConstantSpeed = 0x00000002,
    }
}
