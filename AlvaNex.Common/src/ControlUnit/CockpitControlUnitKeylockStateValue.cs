/*
 * Gives the keylock states, each labelled through a Display description key held in AppResources.
 */
using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.ControlUnit
{
    /// <summary>
    /// Each value is set explicitly, so reordering the members keeps their numbers.
    /// </summary>
    public enum CockpitControlUnitKeylockStateValue
    {
        [Display(Description = nameof(AppResources.ControlUnit_State_Unlocked),
            ResourceType = typeof(AppResources))]
        Unlocked = 0,

        [Display(Description = nameof(AppResources.ControlUnit_State_Locked),
            ResourceType = typeof(AppResources))]
        Locked = 1,
    }
}
