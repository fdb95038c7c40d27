using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.ControlUnit
{
    /// <summary>
    /// Zero means no system type has been chosen yet; the wizard offers 1 and 2.
    /// </summary>
    public enum ControlUnitSystemTypeValue
    {
        [Display(Description = nameof(AppResources.ControlUnit_SystemType_ShaftSystem),
            ResourceType = typeof(AppResources))]
        ShaftSystem = 1,

        [Display(Description = nameof(AppResources.ControlUnit_SystemType_ReservoirSystem),
            ResourceType = typeof(AppResources))]
        ReservoirSystem = 2,
    }
}
