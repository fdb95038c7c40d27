/*
 * Pump operation types, each tied to a localized label through a Display description key in
 * AppResources.
 */
using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.Pumps
{
    /// <summary>
    /// Zero is normal (controlled) operation, one manual operation.
    /// </summary>
    public enum PumpTypeOfOperationValue
    {
        /// <summary>
        /// Normal is zero, so an operation type that was never set reads as Normal.
        /// </summary>
        [Display(Description = nameof(AppResources.Pump_TypeOfOperation_Normal),
            ResourceType = typeof(AppResources))]
        Normal = 0,

        [Display(Description = nameof(AppResources.Pump_TypeOfOperation_Manual),
            ResourceType = typeof(AppResources))]
        Manual = 1,
    }
}
