using System.Collections.Generic;

namespace AlvaNex.Common.PageModels.Log.Pump
{
    /// <summary>
    /// The warning tab's share of a PumpLogRootModel (mapped by name).
    /// </summary>
    public class PumpLogWarningModel
    {
        public List<PumpAlarmAndWarningLogModel> WarningPumpLogList { get; set; }
    }
}
