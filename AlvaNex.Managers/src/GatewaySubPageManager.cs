/*
 * Gives a gateway sub-page one entry point for mapping raw parameter and log entities onto its
 * page models, without doing any mapping itself. Configuration methods forward to the
 * configuration manager, cockpit methods to the cockpit manager, and log methods to the log
 * manager. Arguments pass through and results come back unchanged. It holds no state of its own
 * beyond the three injected managers.
 */
using System;
using System.Collections.Generic;
using AlvaNex.Common.Exceptions;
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
    public class GatewaySubPageManager : IGatewaySubPageManager
    {
        private readonly IConfigurationManager _configurationManager;
        private readonly ICockpitManager _cockpitManager;
        private readonly ILogManager _logManager;

        /// <summary>
        /// The three managers are stored exactly as given, without validation.
        /// </summary>
        public GatewaySubPageManager(
            IConfigurationManager configurationManager,
            ICockpitManager cockpitManager,
            ILogManager logManager)
        {
            _cockpitManager = cockpitManager;
            _configurationManager = configurationManager;
            _logManager = logManager;
        }

        /// <summary>
        /// Returns the configuration manager's tuple of updated model and characteristic entity
        /// list as is. Any exception from that mapping reaches the caller directly.
        /// </summary>
        public Tuple<PumpConfigurationModulAWizardModel, List<ParameterPumpModulACharacteristicExternalEntity>> MapParametersToPumpConfigurationModulAWizardModel(PumpConfigurationModulAWizardModel rootModel,
            List<ParameterTExternalEntity> parameters)
        {
            return _configurationManager.MapParametersToPumpConfigurationModulAWizardModel(rootModel, parameters);
        }

        public Tuple<PumpConfigurationVariAWizardModel, List<ParameterPumpVariACharacteristicExternalEntity>> MapParametersToPumpConfigurationVariAWizardModel(PumpConfigurationVariAWizardModel rootModel,
            List<ParameterTExternalEntity> parameters)
        {
            return _configurationManager.MapParametersToPumpConfigurationVariAWizardModel(rootModel, parameters);
        }

        /// <summary>
        /// Initial startup takes the same parameter list type as the pump wizards but yields
        /// control-unit characteristic entities.
        /// </summary>
        public Tuple<InitialStartupWizardModel, List<ParameterControlUnitCharacteristicExternalEntity>> MapParametersToInitialStartupWizardModel(InitialStartupWizardModel rootModel,
            List<ParameterTExternalEntity> parameters)
        {
            return _configurationManager.MapParametersToInitialStartupWizardModel(rootModel, parameters);
        }
        
        /// <summary>
        /// Cockpit mappings go to the cockpit manager, which returns the updated model paired with
        /// the characteristic entities for that model's type.
        /// </summary>
        public Tuple<CockpitPumpsModulARootModel, List<ParameterPumpModulACharacteristicExternalEntity>> MapParametersToCockpitPumpsModulARootModel(CockpitPumpsModulARootModel rootModel,
            List<ParameterTExternalEntity> parameters)
        {
            return _cockpitManager.MapParametersToCockpitPumpsModulARootModel(rootModel, parameters);
        }

        public Tuple<CockpitPumpsVariAERootModel, List<ParameterPumpVariACharacteristicExternalEntity>> MapParametersToCockpitPumpsVariAERootModel(CockpitPumpsVariAERootModel rootModel,
            List<ParameterTExternalEntity> parameters)
        {
            return _cockpitManager.MapParametersToCockpitPumpsVariAERootModel(rootModel, parameters);
        }

        /// <summary>
        /// The control unit cockpit pairs with control-unit characteristic entities, the same list
        /// type as the initial startup wizard.
        /// </summary>
        public Tuple<CockpitControlUnitRootModel, List<ParameterControlUnitCharacteristicExternalEntity>> MapParametersToCockpitControlUnitRootModel(CockpitControlUnitRootModel rootModel,
            List<ParameterTExternalEntity> parameters)
        {
            return _cockpitManager.MapParametersToCockpitControlUnitRootModel(rootModel, parameters);
        }

        /// <summary>
        /// Log mappings take log entries instead of parameters and return only the model, with no
        /// accompanying list.
        /// </summary>
        public ControlUnitLogRootModel MapParametersToControlUnitLogRootModel(ControlUnitLogRootModel rootModel, List<LogEntryTExternalEntity> logs)
        {
            return _logManager.MapParametersToControlUnitLogRootModel(rootModel, logs);
        }

        public PumpLogRootModel MapParametersToPumpLogRootModel(PumpLogRootModel rootModel, List<LogEntryTExternalEntity> logs)
        {
            return _logManager.MapParametersToPumpLogRootModel(rootModel, logs);
        }
    }
}
