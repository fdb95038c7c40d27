/*
 * Contract for the VariA pump configuration wizard. It fills the wizard from parameters and maps
 * it back into a list of parameter lists for a given parameter id. It also builds email text and
 * reads a parameter's unit.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.PageModels.Configuration.Pump.VariaE;
using AlvaNex.Entities.External;

namespace AlvaNex.Managers.Abstractions
{
    public interface IConfigurationPumpVariAManager
    {
        Tuple<PumpConfigurationVariAWizardModel, List<ParameterPumpVariACharacteristicExternalEntity>> MapParametersToWizardModel(PumpConfigurationVariAWizardModel rootModel, List<ParameterTExternalEntity> parameters);

        List<List<ParameterTExternalEntity>> MapWizardModelToParameters(PumpConfigurationVariAWizardModel rootModel, List<ParameterPumpVariACharacteristicExternalEntity> characteristics, ExternalPumpVariAParameterIdValue parameterIdValue);

        StringBuilder GenerateEmailContent(PumpConfigurationVariAWizardModel wizardModel, string newLine = "\r\n");

        /// <summary>
        /// Looks up the parameter by a VariA parameter id within the given list.
        /// </summary>
        string GetUnit(ExternalPumpVariAParameterIdValue parameterId, List<ParameterTExternalEntity> parameters);
    }
}
