using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.ControlUnit
{
    /// <summary>
    /// Zero is inactive, one active (the unit is switched off externally).
    /// </summary>
    public enum CockpitControlUnitExternalOffStateValue
    {
        [Display(Description = nameof(AppResources.ControlUnit_State_Inactive),
            ResourceType = typeof(AppResources))]
        Inactive = 0,

        [Display(Description = nameof(AppResources.ControlUnit_State_Active),
            ResourceType = typeof(AppResources))]
        Active = 1,
    }
}
