using System;
using System.Collections.Generic;

namespace AlvaNex.Common.PageModels.Log.ControlUnit
{
    /// <summary>
    /// The event log read from a control unit. Logs holds the raw parameter lines shown on the
    /// cockpit log page.
    /// </summary>
    public class ControlUnitLogRootModel
    {
        public Guid SelectedDeviceUuid { get; set; }
        public List<ControlUnitLogModel> EventControlUnitLogList { get; set; }
        public List<string> Logs { get; set; }
    }
}
