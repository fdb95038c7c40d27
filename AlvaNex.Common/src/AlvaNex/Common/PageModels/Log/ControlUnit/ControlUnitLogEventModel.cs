using System.Collections.Generic;

namespace AlvaNex.Common.PageModels.Log.ControlUnit
{
    /// <summary>
    /// The events tab's share of a ControlUnitLogRootModel (mapped by name).
    /// </summary>
    public class ControlUnitLogEventModel
    {
        public List<ControlUnitLogModel> EventControlUnitLogList { get; set; }
    }
}
