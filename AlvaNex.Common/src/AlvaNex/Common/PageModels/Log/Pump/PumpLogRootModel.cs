using System;
using System.Collections.Generic;
using AlvaNex.Common.Enum.External;

namespace AlvaNex.Common.PageModels.Log.Pump
{
    /// <summary>
    /// The alarm and warning log read from a pump; ProfileId tells ModulA from VariA-E, since
    /// both share this model.
    /// </summary>
    public class PumpLogRootModel
    {
        public ExternalComProfileValue ProfileId { get; set; }
        public Guid SelectedDeviceUuid { get; set; }
        public List<PumpAlarmAndWarningLogModel> AlarmPumpLogList { get; set; }
        public List<PumpAlarmAndWarningLogModel> WarningPumpLogList { get; set; }
    }
}
