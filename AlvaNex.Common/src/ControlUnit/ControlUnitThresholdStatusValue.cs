/*
 * Holds five threshold status codes, each with a Display description that is a resource key, which
 * DisplayAttribute.GetDescription looks up on AppResources. No member states a value, so the
 * compiler numbers them from zero in declaration order.
 */
using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.ControlUnit
{
    /// <remarks>
    /// class is 100% compatible with ControlUnit EXTERNAL_CONTROL_UNIT_THRESHOLD_STATUS_VALUE
    /// </remarks>
    public enum ControlUnitThresholdStatusValue
    {
        /// <summary>
        /// Implicit numbering gives INIT the value 0 through ALARM the value 4, so inserting or
        /// reordering a member shifts every later number.
        /// </summary>
        [Display(Description = nameof(AppResources.ControlUnit_ThresholdStatus_Init),
            ResourceType = typeof(AppResources))]
        CMN_THRESHOLD_STATUS_INIT,

        [Display(Description = nameof(AppResources.ControlUnit_ThresholdStatus_NotActive),
            ResourceType = typeof(AppResources))]
        CMN_THRESHOLD_STATUS_NOT_ACTIVE,

        [Display(Description = nameof(AppResources.ControlUnit_ThresholdStatus_Active),
            ResourceType = typeof(AppResources))]
        CMN_THRESHOLD_STATUS_ACTIVE,

        [Display(Description = nameof(AppResources.ControlUnit_ThresholdStatus_Warning),
            ResourceType = typeof(AppResources))]
        CMN_THRESHOLD_STATUS_WARNING,

        [Display(Description = nameof(AppResources.ControlUnit_ThresholdStatus_Alarm),
            ResourceType = typeof(AppResources))]
        CMN_THRESHOLD_STATUS_ALARM,
    }
}
