/*
 * Holds the additional module codes in two runs, 0x00 to 0x09 and 0xC9 to 0xCE (201 to 206), all
 * explicit. Each Display Description is an AppResources key written with nameof, so a missing key
 * fails the build, and DisplayAttribute.GetDescription turns it into localized text. Codes in the
 * gap from 10 to 200, or above 206, cast to unnamed values for which Enum.IsDefined returns false.
 */
using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.Pumps
{
    /// <remarks>
    /// class is 100% compatible with ControlUnit EXTERNAL_PUMP_ADDITIONAL_MODULE_VALUE
    /// </remarks>
    public enum PumpAdditionalModuleValue
    {
        /// <summary>
        /// Zero is default(PumpAdditionalModuleValue), so an unset field reads as no module plugged
        /// in.
        /// </summary>
        [Display(Description = nameof(AppResources.Pump_AdditionalModule_NoAdditionalModulePluggedIn),
            ResourceType = typeof(AppResources))]
        NoAdditionalModulePluggedIn = 0x00000000,

        [Display(Description = nameof(AppResources.Pump_AdditionalModule_AdditionalModulePluggedIn),
            ResourceType = typeof(AppResources))]
        AdditionalModulePluggedIn = 0x00000001, //!< additional modul plugged in, but it is not defined

        /// <summary>
        /// The named modules of the first run take the codes 2 to 9, one code each, after the two
        /// generic states 0 and 1.
        /// </summary>
        [Display(Description = nameof(AppResources.Pump_AdditionalModule_CIM100),
            ResourceType = typeof(AppResources))]
        CIM100 = 0x00000002,

        [Display(Description = nameof(AppResources.Pump_AdditionalModule_CIM110),
            ResourceType = typeof(AppResources))]
        CIM110 = 0x00000003,

        [Display(Description = nameof(AppResources.Pump_AdditionalModule_CIM150),
            ResourceType = typeof(AppResources))]
        CIM150 = 0x00000004,

        [Display(Description = nameof(AppResources.Pump_AdditionalModule_CIM200),
            ResourceType = typeof(AppResources))]
        CIM200 = 0x00000005,

        [Display(Description = nameof(AppResources.Pump_AdditionalModule_CIM250),
            ResourceType = typeof(AppResources))]
        CIM250 = 0x00000006,

        [Display(Description = nameof(AppResources.Pump_AdditionalModule_CIM270),
            ResourceType = typeof(AppResources))]
        CIM270 = 0x00000007,

        [Display(Description = nameof(AppResources.Pump_AdditionalModule_CIM300),
            ResourceType = typeof(AppResources))]
        CIM300 = 0x00000008,

        [Display(Description = nameof(AppResources.Pump_AdditionalModule_CIM500),
            ResourceType = typeof(AppResources))]
        CIM500 = 0x00000009,

        /// <summary>
        /// The second run starts at 0xC9 (201), and each following member adds one, ending at 0xCE
        /// (206).
        /// </summary>
        [Display(Description = nameof(AppResources.Pump_AdditionalModule_BIMA2),
            ResourceType = typeof(AppResources))]
        BIMA2 = 0x000000C9,

        [Display(Description = nameof(AppResources.Pump_AdditionalModule_BIMB3),
            ResourceType = typeof(AppResources))]
        BIMB3 = 0x000000CA,

        [Display(Description = nameof(AppResources.Pump_AdditionalModule_BIMC2),
            ResourceType = typeof(AppResources))]
        BIMC2 = 0x000000CB,

        [Display(Description = nameof(AppResources.Pump_AdditionalModule_BIMD2),
            ResourceType = typeof(AppResources))]
        BIMD2 = 0x000000CC,

        [Display(Description = nameof(AppResources.Pump_AdditionalModule_BIME2),
            ResourceType = typeof(AppResources))]
        BIME2 = 0x000000CD,

        [Display(Description = nameof(AppResources.Pump_AdditionalModule_BIMBoost),
            ResourceType = typeof(AppResources))]
        BIMBoost = 0x000000CE,

    }
}
