/*
 * Names the level probe setups of a control unit, each member carrying the resource key of its
 * localized label.
 */
using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum
{
    /// <summary>
    /// Zero means no configuration has been chosen.
    /// </summary>
    public enum LevelProbeConfigurationValue
    {
        /// <summary>
        /// With ResourceType set, Description is the name of an AppResources property, which
        /// DisplayAttribute.GetDescription reads as the localized text.
        /// </summary>
        [Display(Description = nameof(AppResources.ControlUnit_LevelProbeConfiguration_NoSelection),
            ResourceType = typeof(AppResources))]
        NoSelection = 0,

        [Display(Description = nameof(AppResources.ControlUnit_LevelProbeConfiguration_ThreeLevelswitches),
            ResourceType = typeof(AppResources))]
        ThreeLevelswitches = 1,

        [Display(Description = nameof(AppResources.ControlUnit_LevelProbeConfiguration_Analogue),
            ResourceType = typeof(AppResources))]
        Analogue = 2,
    }
}
