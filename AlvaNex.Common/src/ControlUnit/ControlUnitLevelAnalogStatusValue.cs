using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.ControlUnit
{
    /// <summary>
    /// State the unit reports for the analogue level probe; zero is its initial state.
    /// </summary>
    public enum ControlUnitLevelAnalogStatusValue
    {
        [Display(Description = nameof(AppResources.ControlUnit_LevelAnalogStatus_OK),
            ResourceType = typeof(AppResources))]
        CMN_LEVEL_ANALOG_STATE_OK = 1,
    }
}
