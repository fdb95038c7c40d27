using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.ControlUnit
{
    /// <summary>
    /// State the unit reports for a level switch; zero is its initial state.
    /// </summary>
    public enum ControlUnitLevelswitchStatusValue
    {
        [Display(Description = nameof(AppResources.ControlUnit_LevelswitchStatus_OK_HANGING),
            ResourceType = typeof(AppResources))]
        CMN_LEVEL_LEVELSWITCH_STATE_OK_HANGING = 1,
    }
}
