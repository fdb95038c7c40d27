/*
 * Lists the levels the unit can report as active, zero to four, each with its own AppResources
 * description key.
 */
using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.ControlUnit
{
    /// <summary>
    /// Highest level reached: 0 is below the first switch point, n fills n level segments.
    /// </summary>
    public enum ControlUnitLevelActiveValue
    {
        /// <summary>
        /// Zero is also the default of the type, so a level that was never set reads as
        /// CMN_LEVEL_0.
        /// </summary>
        [Display(Description = nameof(AppResources.ControlUnit_LevelActive_0),
            ResourceType = typeof(AppResources))]
        CMN_LEVEL_0 = 0,

        [Display(Description = nameof(AppResources.ControlUnit_LevelActive_1),
            ResourceType = typeof(AppResources))]
        CMN_LEVEL_1 = 1,

        [Display(Description = nameof(AppResources.ControlUnit_LevelActive_2),
            ResourceType = typeof(AppResources))]
        CMN_LEVEL_2 = 2,

        [Display(Description = nameof(AppResources.ControlUnit_LevelActive_3),
            ResourceType = typeof(AppResources))]
        CMN_LEVEL_3 = 3,

        /// <summary>
        /// Four is the highest named level: a report of 3 maps to CMN_LEVEL_3 and fills three
        /// segments, while 5 casts without error but has no member or label.
        /// </summary>
        [Display(Description = nameof(AppResources.ControlUnit_LevelActive_4),
            ResourceType = typeof(AppResources))]
        CMN_LEVEL_4 = 4,
    }
}
