/*
 * Maps device log entries into either the control-unit or the pump log page model, with the same
 * signatures as the log mappers of IGatewaySubPageManager.
 */
using System.Collections.Generic;
using AlvaNex.Common.PageModels.Log.ControlUnit;
using AlvaNex.Common.PageModels.Log.Pump;
using AlvaNex.Entities.External;

namespace AlvaNex.Managers.Abstractions
{
    public interface ILogManager
    {
        ControlUnitLogRootModel MapParametersToControlUnitLogRootModel(ControlUnitLogRootModel rootModel, List<LogEntryTExternalEntity> logs);

        PumpLogRootModel MapParametersToPumpLogRootModel(PumpLogRootModel rootModel, List<LogEntryTExternalEntity> logs);
    }
}
