/*
 * Pump counterpart of the control-unit log manager: maps log entries to the pump log model and
 * renders it as email text.
 */
using System.Collections.Generic;
using System.Text;
using AlvaNex.Common.PageModels.Log.Pump;
using AlvaNex.Entities.External;

namespace AlvaNex.Managers.Abstractions
{
    public interface ILogPumpManager
    {
        StringBuilder GenerateEmailContent(PumpLogRootModel rootModel, string newLine = "\r\n");

        PumpLogRootModel MapParametersToWizardModel(PumpLogRootModel rootModel, List<LogEntryTExternalEntity> logs);
    }
}
