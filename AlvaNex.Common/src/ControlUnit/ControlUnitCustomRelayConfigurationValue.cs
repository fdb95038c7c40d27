/*
 * Names the sources a custom relay can follow, with explicit numbers and an AppResources label for
 * each member through a Display attribute.
 */
using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.ControlUnit
{
    /// <summary>
    /// Source a custom relay follows. State3_NoMethane (3) is not offered in the wizard.
    /// </summary>
    public enum ControlUnitCustomRelayConfigurationValue
    {
        /// <summary>
        /// This member is zero, so a configuration that was never set reads as CMN_M2M_WARNING.
        /// </summary>
        [Display(Description = nameof(AppResources.ControlUnit_CustomRelayConfiguration_WARNING),
            ResourceType = typeof(AppResources))]
        CMN_M2M_WARNING = 0,

        [Display(Description = nameof(AppResources.ControlUnit_CustomRelayConfiguration_LEVEL_HIGH),
            ResourceType = typeof(AppResources))]
        CMN_M2M_LEVEL_HIGH = 1,

        [Display(Description = nameof(AppResources.ControlUnit_CustomRelayConfiguration_ALARM_MOTOR_0),
            ResourceType = typeof(AppResources))]
        CMN_M2M_ALARM_MOTOR_0 = 2,

        /// <summary>
        /// This member keeps its Display label, so a value of 3 read back from the unit is still
        /// shown with its text.
        /// </summary>
        [Display(Description = nameof(AppResources.ControlUnit_CustomRelayConfiguration_State3_NoMethane),
            ResourceType = typeof(AppResources))]
        State3_NoMethane = 3,
    }
}
