/*
 * Provides the same eight mappings as IGatewaySubPageManager under other names, for the
 * master-detail page. Parameter mappers return the filled root model with the typed characteristic
 * list of its device kind, and log mappers return the model alone.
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
    public interface ITalrovelMasterDetailPageManager
    {
        /// <summary>
        /// The Modul A configuration wizard pairs with Modul A characteristics.
        /// </summary>
        Tuple<PumpConfigurationModulAWizardModel, List<ParameterPumpModulACharacteristicExternalEntity>> MapParametersToModulAConfigurationWizardModel(PumpConfigurationModulAWizardModel rootModel, List<ParameterTExternalEntity> parameters);

        Tuple<PumpConfigurationVariAWizardModel, List<ParameterPumpVariACharacteristicExternalEntity>> MapParametersToVariAeConfigurationWizardModel(PumpConfigurationVariAWizardModel rootModel, List<ParameterTExternalEntity> parameters);

        /// <summary>
        /// Control-unit configuration uses InitialStartupWizardModel, the same model as initial
        /// startup.
        /// </summary>
        Tuple<InitialStartupWizardModel, List<ParameterControlUnitCharacteristicExternalEntity>> MapParametersToControlUnitConfigurationWizardModel(InitialStartupWizardModel rootModel, List<ParameterTExternalEntity> parameters);

        Tuple<CockpitPumpsModulARootModel, List<ParameterPumpModulACharacteristicExternalEntity>> MapModulAParametersToCockpitModel(CockpitPumpsModulARootModel rootModel, List<ParameterTExternalEntity> parameters);

        /// <summary>
        /// Returns Vari A characteristics for the VariAE cockpit model, as the gateway version
        /// does.
        /// </summary>
        Tuple<CockpitPumpsVariAERootModel, List<ParameterPumpVariACharacteristicExternalEntity>> MapVariAeParametersToCockpitModel(CockpitPumpsVariAERootModel rootModel, List<ParameterTExternalEntity> parameters);

        /// <summary>
        /// The control-unit cockpit returns control-unit characteristics, the type that
        /// IControlUnitManager produces one at a time.
        /// </summary>
        Tuple<CockpitControlUnitRootModel, List<ParameterControlUnitCharacteristicExternalEntity>> MapControlUnitParametersToCockpitModel(CockpitControlUnitRootModel rootModel, List<ParameterTExternalEntity> parameters);

        ControlUnitLogRootModel MapControlUnitLogRootModelParametersToLogRootModel(ControlUnitLogRootModel rootModel, List<LogEntryTExternalEntity> logs);

        /// <summary>
        /// Pump log mapper; like the control-unit one, it returns no characteristic list.
        /// </summary>
        PumpLogRootModel MapPumpParametersToLogRootModel(PumpLogRootModel rootModel, List<LogEntryTExternalEntity> logs);
    }
}
