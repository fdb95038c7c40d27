using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.ControlUnit
{
    /// <summary>
    /// Zero is a single pump, one a double pump system.
    /// </summary>
    public enum ControlUnitSystemDoubleMotorValue
    {
        [Display(Description = nameof(AppResources.ControlUnit_SystemDoubleMotor_1Pump),
            ResourceType = typeof(AppResources))]
        OnePump = 0,

        [Display(Description = nameof(AppResources.ControlUnit_SystemDoubleMotor_2Pumps),
            ResourceType = typeof(AppResources))]
        TwoPumps = 1,
    }
}
