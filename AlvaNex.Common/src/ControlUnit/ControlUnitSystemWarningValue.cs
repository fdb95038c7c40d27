/*
 * Maps the system warning codes 0 to 8 to members, and gives each an explicit value so that
 * reordering cannot renumber them. Each Description is a resource key written with nameof, so a
 * missing key fails the build. DisplayAttribute.GetDescription then turns that key into localized
 * text through the static property of the same name on AppResources.
 */
using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.ControlUnit
{
    /// <remarks>
    /// class is 100% compatible with ControlUnit EXTERNAL_CONTROL_UNIT_SYSTEM_WARNING_VALUE
    /// </remarks>
    public enum ControlUnitSystemWarningValue
    {
        /// <summary>
        /// Zero is also default(ControlUnitSystemWarningValue), so an unset or uninitialized field
        /// reads as no warning.
        /// </summary>
        [Display(Description = nameof(AppResources.ControlUnit_SystemWarning_NO_WARNING),
            ResourceType = typeof(AppResources))]
        CMN_WARNING_NO_WARNING = 0,

        [Display(Description = nameof(AppResources.ControlUnit_SystemWarning_SYSTEM_MAINTENANCE),
            ResourceType = typeof(AppResources))]
        CMN_WARNING_SYSTEM_MAINTENANCE = 1,

        /// <summary>
        /// The four level sequence warnings run from 2 to 5, so level n has the value n + 2; for
        /// example, level 3 is 5.
        /// </summary>
        [Display(Description = nameof(AppResources.ControlUnit_SystemWarning_LEVEL_0_SEQUENCE),
            ResourceType = typeof(AppResources))]
        CMN_WARNING_LEVEL_0_SEQUENCE = 2,

        [Display(Description = nameof(AppResources.ControlUnit_SystemWarning_LEVEL_1_SEQUENCE),
            ResourceType = typeof(AppResources))]
        CMN_WARNING_LEVEL_1_SEQUENCE = 3,

        [Display(Description = nameof(AppResources.ControlUnit_SystemWarning_LEVEL_2_SEQUENCE),
            ResourceType = typeof(AppResources))]
        CMN_WARNING_LEVEL_2_SEQUENCE = 4,

        [Display(Description = nameof(AppResources.ControlUnit_SystemWarning_LEVEL_3_SEQUENCE),
            ResourceType = typeof(AppResources))]
        CMN_WARNING_LEVEL_3_SEQUENCE = 5,

        [Display(Description = nameof(AppResources.ControlUnit_SystemWarning_MOTOR_OSK),
            ResourceType = typeof(AppResources))]
        CMN_WARNING_MOTOR_OSK = 6,

        /// <summary>
        /// The two motor flow rate warnings take 7 and 8, so the motor index is the value minus 7.
        /// </summary>
        [Display(Description = nameof(AppResources.ControlUnit_SystemWarning_MOTOR_FLOW_RATE_MOTOR_0),
            ResourceType = typeof(AppResources))]
        CMN_WARNING_MOTOR_FLOW_RATE_MOTOR_0 = 7,

        [Display(Description = nameof(AppResources.ControlUnit_SystemWarning_MOTOR_FLOW_RATE_MOTOR_1),
            ResourceType = typeof(AppResources))]
        CMN_WARNING_MOTOR_FLOW_RATE_MOTOR_1 = 8,
    }
}
