/*
 * Names only the off status, so any other status number has no member.
 */
using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.ControlUnit
{
    /// <summary>
    /// Zero is off.
    /// </summary>
    public enum ControlUnitDatalinkStatusValue
    {
        /// <summary>
        /// Casting another number, such as 1, still succeeds but finds no member and no label.
        /// </summary>
        [Display(Description = nameof(AppResources.ControlUnit_DatalinkStatus_OFF),
            ResourceType = typeof(AppResources))]
        CMN_DATALINK_STATUS_OFF = 0,
    }
}
