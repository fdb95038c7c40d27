using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.ControlUnit
{
    /// <summary>
    /// Status the unit reports for a motor.
    /// </summary>
    public enum ControlUnitMotorStatusValue
    {
        [Display(Description = nameof(AppResources.ControlUnit_MotorStatus_RUN),
            ResourceType = typeof(AppResources))]
        CMN_MOTOR_MODE_RUN = 1,
    }
}
