using System.ComponentModel.DataAnnotations;
using AlvaNex.Localization.Resources;

namespace AlvaNex.Common.Enum.ControlUnit
{
    /// <summary>
    /// Alarm codes of the unit, also the ids of its alarm log entries; zero is no alarm.
    /// </summary>
    public enum ControlUnitSystemAlarmValue
    {
        [Display(Description = nameof(AppResources.ControlUnit_SystemAlarm_NO_ALARM),
            ResourceType = typeof(AppResources))]
        CMN_ALARM_NO_ALARM = 0,
    }
}
