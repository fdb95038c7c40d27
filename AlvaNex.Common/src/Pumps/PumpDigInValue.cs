/*
 * Holds the digital input functions as explicit codes, with localized descriptions keyed into
 * AppResources through each Display attribute.
 */
using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.Pumps
{
    /// <remarks>
    /// class is 100% compatible with ControlUnit EXTERNAL_PUMP_DIG_IN_VALUE
    /// </remarks>
    public enum PumpDigInValue
    {
        [Display(Description = nameof(AppResources.Pump_DigIn_Min),
            ResourceType = typeof(AppResources))]
        Min = 0x00000000,

        [Display(Description = nameof(AppResources.Pump_DigIn_Max),
            ResourceType = typeof(AppResources))]
        Max = 0x00000001,

        [Display(Description = nameof(AppResources.Pump_DigIn_Stop),
            ResourceType = typeof(AppResources))]
        Stop = 0x00000002,

        /// <summary>
        /// The values skip 3 and the enum has no Flags attribute, so Max | Stop gives 3, a number
        /// that no member names.
        /// </summary>
        [Display(Description = nameof(AppResources.Pump_DigIn_AlarmReset),
            ResourceType = typeof(AppResources))]
        AlarmReset = 0x00000004,

        /// <summary>
        /// The two highest byte values, 0xFE (254) and 0xFF (255), mark an inactive input and a
        /// missing data item.
        /// </summary>
        [Display(Description = nameof(AppResources.Pump_DigIn_NotActive),
            ResourceType = typeof(AppResources))]
        NotActive = 0x000000FE,

        [Display(Description = nameof(AppResources.Pump_DigIn_DataItemNotAvailable),
            ResourceType = typeof(AppResources))]
        DataItemNotAvailable = 0x000000FF,
    }
}
