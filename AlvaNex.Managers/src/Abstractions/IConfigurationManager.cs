using System;
using System.Collections.Generic;
using AlvaNex.Common.PageModels.Configuration.Pump.ModulA;
using AlvaNex.Common.PageModels.Configuration.Pump.VariaE;
using AlvaNex.Common.PageModels.InitialStartup;
using AlvaNex.Entities.External;

namespace AlvaNex.Managers.Abstractions
{
    /// <summary>
    /// Maps parameters onto each of the three configuration wizard models: ModulA pump, VariA pump
    /// and initial startup. Each method returns the filled model together with the characteristics
    /// of its own kind, ModulA, VariA or control unit.
    /// </summary>
    public interface IConfigurationManager
    {
        Tuple<PumpConfigurationModulAWizardModel, List<ParameterPumpModulACharacteristicExternalEntity>> MapParametersToPumpConfigurationModulAWizardModel(PumpConfigurationModulAWizardModel rootModel, List<ParameterTExternalEntity> parameters);
        
        Tuple<PumpConfigurationVariAWizardModel, List<ParameterPumpVariACharacteristicExternalEntity>> MapParametersToPumpConfigurationVariAWizardModel(PumpConfigurationVariAWizardModel rootModel, List<ParameterTExternalEntity> parameters);

        Tuple<InitialStartupWizardModel, List<ParameterControlUnitCharacteristicExternalEntity>> MapParametersToInitialStartupWizardModel(InitialStartupWizardModel rootModel, List<ParameterTExternalEntity> parameters);
    }
}
