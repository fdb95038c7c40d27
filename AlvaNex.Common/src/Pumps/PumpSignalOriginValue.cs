/*
 * Holds the signal origin codes 0 to 3 with explicit values, each with a localized description
 * keyed into AppResources.
 */
using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.Pumps
{
    /// <remarks>
    /// class is 100% compatible with ControlUnit EXTERNAL_PUMP_SIGNAL_ORIGIN_VALUE
    /// </remarks>
    public enum PumpSignalOriginValue
    {
        /// <summary>
        /// Zero, the enum's default, is the pump itself.
        /// </summary>
        [Display(Description = nameof(AppResources.Pump_SignalOrigin_Pump),
            ResourceType = typeof(AppResources))]
        Pump = 0x00000000,

        [Display(Description = nameof(AppResources.Pump_SignalOrigin_Network),
            ResourceType = typeof(AppResources))]
        Network = 0x00000001,

        [Display(Description = nameof(AppResources.Pump_SignalOrigin_Remote),
            ResourceType = typeof(AppResources))]
        Remote = 0x00000002,

        /// <summary>
        /// DigitalInputs, at 3, is the highest named code; higher numbers cast to unnamed values.
        /// </summary>
        [Display(Description = nameof(AppResources.Pump_SignalOrigin_DigitalInputs),
            ResourceType = typeof(AppResources))]
        DigitalInputs = 0x00000003,
    }
}
