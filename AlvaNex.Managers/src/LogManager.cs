/*
 * Routes log mapping by device: control-unit entries go to the control-unit log manager and pump
 * entries to the pump log manager, each through its MapParametersToWizardModel. Results and any
 * exceptions pass through unchanged. The class keeps no state besides the two injected managers.
 */
using System.Collections.Generic;
using AlvaNex.Common.PageModels.Log.ControlUnit;
using AlvaNex.Common.PageModels.Log.Pump;
using AlvaNex.Entities;
using AlvaNex.Entities.External;
using AlvaNex.Managers.Abstractions;

namespace AlvaNex.Managers
{
    public class LogManager : ILogManager
    {
        private readonly ILogPumpManager _logPumpManager;
        private readonly ILogControlUnitManager _logControlUnitManager;
        public LogManager(ILogPumpManager logPumpManager, ILogControlUnitManager logControlUnitManager)
        {
            _logPumpManager = logPumpManager;
            _logControlUnitManager = logControlUnitManager;
        }

        public ControlUnitLogRootModel MapParametersToControlUnitLogRootModel(ControlUnitLogRootModel rootModel, List<LogEntryTExternalEntity> logs)
        {
            return _logControlUnitManager.MapParametersToWizardModel(rootModel, logs);
        }

        public PumpLogRootModel MapParametersToPumpLogRootModel(PumpLogRootModel rootModel, List<LogEntryTExternalEntity> logs)
        {
            return _logPumpManager.MapParametersToWizardModel(rootModel, logs);
        }
    }
}
