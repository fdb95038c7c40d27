/*
 * Contract for the ModulA pump configuration wizard. It reads a parameter's unit, fills the wizard
 * from parameters, and maps it back to parameter batches for a given parameter id. It also builds
 * email text and converts a DateTime to a Unix time value.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.PageModels.Configuration.Pump.ModulA;
using AlvaNex.Entities.External;

namespace AlvaNex.Managers.Abstractions
{
    public interface IConfigurationPumpModulAManager
    {
        string GetUnit(ExternalPumpModulAParameterIdValue parameterId, List<ParameterTExternalEntity> parameters);

        Tuple<PumpConfigurationModulAWizardModel, List<ParameterPumpModulACharacteristicExternalEntity>> MapParametersToWizardModel(PumpConfigurationModulAWizardModel rootModel, List<ParameterTExternalEntity> parameters);

        /// <summary>
        /// Unlike the VariA counterpart, this returns the parameter batches as an IEnumerable
        /// rather than a List.
        /// </summary>
        IEnumerable<List<ParameterTExternalEntity>> MapWizardModelToParameters(PumpConfigurationModulAWizardModel rootModel, List<ParameterPumpModulACharacteristicExternalEntity> characteristics, ExternalPumpModulAParameterIdValue parameterIdValue);
        
        StringBuilder GenerateEmailContent(PumpConfigurationModulAWizardModel wizardModel, string newLine = "\r\n");

        long ConvertToUnix(DateTime date);
    }
}
