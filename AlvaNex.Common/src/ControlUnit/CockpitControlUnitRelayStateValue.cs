/*
 * Defines the relay states, each with a Display description naming its label in AppResources.
 */
using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.ControlUnit
{
    /// <summary>
    /// Zero is off, one on (relay energised).
    /// </summary>
    public enum CockpitControlUnitRelayStateValue
    {
        /// <summary>
        /// Off is zero, so a relay state that was never set reads as Off.
        /// </summary>
        [Display(Description = nameof(AppResources.ControlUnit_State_Off),
            ResourceType = typeof(AppResources))]
        Off = 0,

        [Display(Description = nameof(AppResources.ControlUnit_State_On),
            ResourceType = typeof(AppResources))]
        On = 1,
    }
}
