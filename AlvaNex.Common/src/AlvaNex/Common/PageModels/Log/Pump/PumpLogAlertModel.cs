using System.Collections.Generic;

namespace AlvaNex.Common.PageModels.Log.Pump
{
    /// <summary>
    /// The alarm tab's share of a PumpLogRootModel (mapped by name).
    /// </summary>
    public class PumpLogAlertModel
    {
        public List<PumpAlarmAndWarningLogModel> AlarmPumpLogList { get; set; }
    }
}
