/*
 * Fills the gateway's page models from data read off a device. Each parameter mapper takes a root
 * model and the raw parameter list. It returns the model together with the typed characteristic
 * list for its device kind: Modul A pump, Vari A pump or control unit. The two log mappers take
 * log entries instead and return only the model.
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
using AlvaNex.Entities.External;

namespace AlvaNex.Managers.Abstractions
{
    public interface IGatewaySubPageManager
    {
        Tuple<PumpConfigurationModulAWizardModel, List<ParameterPumpModulACharacteristicExternalEntity>> MapParametersToPumpConfigurationModulAWizardModel(PumpConfigurationModulAWizardModel rootModel, List<ParameterTExternalEntity> parameters);

        /// <summary>
        /// The Vari A configuration pairs with the Vari A characteristic list, which the VariAE
        /// cockpit mapper below also returns.
        /// </summary>
        Tuple<PumpConfigurationVariAWizardModel, List<ParameterPumpVariACharacteristicExternalEntity>> MapParametersToPumpConfigurationVariAWizardModel(PumpConfigurationVariAWizardModel rootModel, List<ParameterTExternalEntity> parameters);

        /// <summary>
        /// Initial startup pairs with control-unit characteristics rather than pump ones.
        /// </summary>
        Tuple<InitialStartupWizardModel, List<ParameterControlUnitCharacteristicExternalEntity>> MapParametersToInitialStartupWizardModel(InitialStartupWizardModel rootModel, List<ParameterTExternalEntity> parameters);

        /// <summary>
        /// The cockpit and configuration mappers for Modul A share one characteristic type.
        /// </summary>
        Tuple<CockpitPumpsModulARootModel, List<ParameterPumpModulACharacteristicExternalEntity>> MapParametersToCockpitPumpsModulARootModel(CockpitPumpsModulARootModel rootModel, List<ParameterTExternalEntity> parameters);

        Tuple<CockpitPumpsVariAERootModel, List<ParameterPumpVariACharacteristicExternalEntity>> MapParametersToCockpitPumpsVariAERootModel(CockpitPumpsVariAERootModel rootModel, List<ParameterTExternalEntity> parameters);

        Tuple<CockpitControlUnitRootModel, List<ParameterControlUnitCharacteristicExternalEntity>> MapParametersToCockpitControlUnitRootModel(CockpitControlUnitRootModel rootModel, List<ParameterTExternalEntity> parameters);

        ControlUnitLogRootModel MapParametersToControlUnitLogRootModel(ControlUnitLogRootModel rootModel, List<LogEntryTExternalEntity> logs);

        PumpLogRootModel MapParametersToPumpLogRootModel(PumpLogRootModel rootModel, List<LogEntryTExternalEntity> logs);
    }
}
