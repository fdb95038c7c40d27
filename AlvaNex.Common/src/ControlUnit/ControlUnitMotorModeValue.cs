/*
 * Motor modes with explicit numbers and AppResources labels attached through Display attributes.
 */
using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.ControlUnit
{
    /// <summary>
    /// Zero (None) means no mode is chosen.
    /// </summary>
    public enum ControlUnitMotorModeValue
    {
        /// <summary>
        /// None is the default of the type, so a mode that was never set reads as None, not
        /// Inactive.
        /// </summary>
        [Display(Description = nameof(AppResources.ControlUnit_MotorMode_None),
            ResourceType = typeof(AppResources))]
        None = 0,

        [Display(Description = nameof(AppResources.ControlUnit_MotorMode_Inactive),
            ResourceType = typeof(AppResources))]
        Inactive = 1,

        /// <summary>
        /// Auto is the highest named value; any larger number is unnamed.
        /// </summary>
        [Display(Description = nameof(AppResources.ControlUnit_MotorMode_Auto),
            ResourceType = typeof(AppResources))]
        Auto = 2,
    }
}
