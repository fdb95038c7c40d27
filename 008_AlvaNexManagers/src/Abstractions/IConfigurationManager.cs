using System;
using System.Collections.Generic;
using AlvaNex.Common.PageModels.Configuration.Pump.ModulA;
using AlvaNex.Common.PageModels.Configuration.Pump.VariaE;
using AlvaNex.Common.PageModels.InitialStartup;
using AlvaNex.Entities.External;
using ExternalPumpModulAPartEntity = AlvaNex.Entities.External.ExternalPumpModulAPartEntity;
using ExternalPumpModulAPartEntityUnit = AlvaNex.Entities.External.ExternalPumpModulAPartEntityUnit;
using ExternalPumpModulAPartEntityValue = AlvaNex.Entities.External.ExternalPumpModulAPartEntityValue;
using ExternalPumpModulAPartEntityType = AlvaNex.Entities.External.ExternalPumpModulAPartEntityType;
using ExternalPumpModulAPartEntityLcdDescription = AlvaNex.Entities.External.ExternalPumpModulAPartEntityLcdDescription;
using ExternalPumpModulAPartEntityUnitAssignment= AlvaNex.Entities.External.ExternalPumpModulAPartEntityUnitAssignment;

namespace AlvaNex.Managers.Abstractions
{
    /// <summary>
    /// Maps parameters onto each of the three configuration wizard models: ModulA pump, VariA pump
    /// and initial startup. Each method returns the filled model together with the characteristics
    /// of its own kind, ModulA, VariA or control unit. The aliases above refer to the ModulA part
    /// entity types.
    /// </summary>
    public interface IConfigurationManager
    {
        Tuple<PumpConfigurationModulAWizardModel, List<ParameterPumpModulACharacteristicExternalEntity>> MapParametersToPumpConfigurationModulAWizardModel(PumpConfigurationModulAWizardModel rootModel, List<ParameterTExternalEntity> parameters);
        
        Tuple<PumpConfigurationVariAWizardModel, List<ParameterPumpVariACharacteristicExternalEntity>> MapParametersToPumpConfigurationVariAWizardModel(PumpConfigurationVariAWizardModel rootModel, List<ParameterTExternalEntity> parameters);

        Tuple<InitialStartupWizardModel, List<ParameterControlUnitCharacteristicExternalEntity>> MapParametersToInitialStartupWizardModel(InitialStartupWizardModel rootModel, List<ParameterTExternalEntity> parameters);
    }
}
