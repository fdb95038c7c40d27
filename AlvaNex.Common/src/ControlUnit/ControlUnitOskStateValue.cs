using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.ControlUnit
{
    /// <summary>
    /// Zero is disabled, one enabled, as the unit sends it.
    /// </summary>
    public enum ControlUnitOskStateValue
    {
        [Display(Description = nameof(AppResources.ControlUnit_State_Disabled),
            ResourceType = typeof(AppResources))]
        Disabled = 0,

        [Display(Description = nameof(AppResources.ControlUnit_State_Enabled),
            ResourceType = typeof(AppResources))]
        Enabled = 1,
    }
}
