/*
 * Gives the master-detail page one place to map raw parameters and log entries onto its page
 * models. It offers the same mappings as GatewaySubPageManager under different names. Every call
 * goes to the configuration, cockpit or log manager with no change to arguments or results, so
 * each method below notes the call it actually reaches. It holds no state beyond the three
 * injected managers.
 */
using System;
using System.Collections.Generic;
using AlvaNex.Common.PageModels.Cockpit.ControlUnit;
using AlvaNex.Common.PageModels.Cockpit.Pump.ModulA;
using AlvaNex.Common.PageModels.Cockpit.Pump.VariAE;
using AlvaNex.Common.PageModels.Configuration.Pump.ModulA;
using AlvaNex.Common.PageModels.Configuration.Pump.VariaE;
using AlvaNex.Common.PageModels.InitialStartup;
using AlvaNex.Common.PageModels.Log.ControlUnit;
using AlvaNex.Common.PageModels.Log.Pump;
using AlvaNex.Entities;
using AlvaNex.Entities.External;
using AlvaNex.Managers.Abstractions;

namespace AlvaNex.Managers
{
    public class TalrovelMasterDetailPageManager : ITalrovelMasterDetailPageManager
    {
        private readonly IConfigurationManager _configurationManager;
        private readonly ICockpitManager _cockpitManager;
        private readonly ILogManager _logManager;

        public TalrovelMasterDetailPageManager(
            IConfigurationManager configurationManager,
            ICockpitManager cockpitManager,
            ILogManager logManager)
        {
            _configurationManager = configurationManager;
            _cockpitManager = cockpitManager;
            _logManager = logManager;
        }

        /// <summary>
        /// Reaches MapParametersToPumpConfigurationModulAWizardModel on the configuration manager
        /// and returns its tuple unchanged.
        /// </summary>
        public Tuple<PumpConfigurationModulAWizardModel, List<ParameterPumpModulACharacteristicExternalEntity>> MapParametersToModulAConfigurationWizardModel(PumpConfigurationModulAWizardModel rootModel,
            List<ParameterTExternalEntity> parameters)
        {
            return _configurationManager.MapParametersToPumpConfigurationModulAWizardModel(rootModel, parameters);
        }

        /// <summary>
        /// Despite the 'VariAe' spelling, this maps onto PumpConfigurationVariAWizardModel through
        /// MapParametersToPumpConfigurationVariAWizardModel.
        /// </summary>
        public Tuple<PumpConfigurationVariAWizardModel, List<ParameterPumpVariACharacteristicExternalEntity>> MapParametersToVariAeConfigurationWizardModel(PumpConfigurationVariAWizardModel rootModel,
            List<ParameterTExternalEntity> parameters)
        {
            return _configurationManager.MapParametersToPumpConfigurationVariAWizardModel(rootModel, parameters);
        }

        /// <summary>
        /// Control-unit configuration here means the initial startup wizard: it calls
        /// MapParametersToInitialStartupWizardModel and returns control-unit characteristic
        /// entities.
        /// </summary>
        public Tuple<InitialStartupWizardModel, List<ParameterControlUnitCharacteristicExternalEntity>> MapParametersToControlUnitConfigurationWizardModel(InitialStartupWizardModel rootModel,
            List<ParameterTExternalEntity> parameters)
        {
            return _configurationManager.MapParametersToInitialStartupWizardModel(rootModel, parameters);
        }

        /// <summary>
        /// Reaches the cockpit manager's MapParametersToCockpitPumpsModulARootModel and returns its
        /// tuple unchanged.
        /// </summary>
        public Tuple<CockpitPumpsModulARootModel, List<ParameterPumpModulACharacteristicExternalEntity>> MapModulAParametersToCockpitModel(CockpitPumpsModulARootModel rootModel,
            List<ParameterTExternalEntity> parameters)
        {
            return _cockpitManager.MapParametersToCockpitPumpsModulARootModel(rootModel, parameters);
        }

        /// <summary>
        /// Reaches MapParametersToCockpitPumpsVariAERootModel on the cockpit manager.
        /// </summary>
        public Tuple<CockpitPumpsVariAERootModel, List<ParameterPumpVariACharacteristicExternalEntity>> MapVariAeParametersToCockpitModel(CockpitPumpsVariAERootModel rootModel,
            List<ParameterTExternalEntity> parameters)
        {
            return _cockpitManager.MapParametersToCockpitPumpsVariAERootModel(rootModel, parameters);
        }

        /// <summary>
        /// Reaches MapParametersToCockpitControlUnitRootModel on the cockpit manager.
        /// </summary>
        public Tuple<CockpitControlUnitRootModel, List<ParameterControlUnitCharacteristicExternalEntity>> MapControlUnitParametersToCockpitModel(CockpitControlUnitRootModel rootModel,
            List<ParameterTExternalEntity> parameters)
        {
            return _cockpitManager.MapParametersToCockpitControlUnitRootModel(rootModel, parameters);
        }

        /// <summary>
        /// Reaches the log manager's MapParametersToControlUnitLogRootModel with the log entries as
        /// given.
        /// </summary>
        public ControlUnitLogRootModel MapControlUnitLogRootModelParametersToLogRootModel(ControlUnitLogRootModel rootModel, List<LogEntryTExternalEntity> logs)
        {
            return _logManager.MapParametersToControlUnitLogRootModel(rootModel, logs);
        }

        /// <summary>
        /// Reaches MapParametersToPumpLogRootModel; only the updated model comes back, with no
        /// entity list.
        /// </summary>
        public PumpLogRootModel MapPumpParametersToLogRootModel(PumpLogRootModel rootModel, List<LogEntryTExternalEntity> logs)
        {
            return _logManager.MapParametersToPumpLogRootModel(rootModel, logs);
        }
    }
}
