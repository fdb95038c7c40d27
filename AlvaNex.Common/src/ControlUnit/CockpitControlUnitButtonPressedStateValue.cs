/*
 * Defines the button states, each with a Display description that names its AppResources label.
 */
using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.ControlUnit
{
    /// <summary>
    /// Zero is released, one pressed.
    /// </summary>
    public enum CockpitControlUnitButtonPressedStateValue
    {
        /// <summary>
        /// Because the key is written with nameof, renaming the resource entry breaks the build
        /// instead of leaving a missing label.
        /// </summary>
        [Display(Description = nameof(AppResources.ControlUnit_State_Released),
            ResourceType = typeof(AppResources))]
        Released = 0,

        [Display(Description = nameof(AppResources.ControlUnit_State_Pressed),
            ResourceType = typeof(AppResources))]
        Pressed = 1,
    }
}
