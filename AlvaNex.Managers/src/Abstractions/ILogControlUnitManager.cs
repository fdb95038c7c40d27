/*
 * Control-unit log: maps log entries into the page model and renders that model as email text,
 * with the line separator defaulting to CR LF.
 */
using System.Collections.Generic;
using System.Text;
using AlvaNex.Common.PageModels.Log.ControlUnit;
using AlvaNex.Entities.External;

namespace AlvaNex.Managers.Abstractions
{
    public interface ILogControlUnitManager
    {
        StringBuilder GenerateEmailContent(ControlUnitLogRootModel rootModel, string newLine = "\r\n");

        ControlUnitLogRootModel MapParametersToWizardModel(ControlUnitLogRootModel rootModel, List<LogEntryTExternalEntity> logs);
    }
}
