/*
 * Contract for the initial-startup wizard. It fills the wizard from parameters along with
 * control-unit characteristics, maps it back through those characteristics into a list of
 * parameter lists, and builds email text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AlvaNex.Common.PageModels.InitialStartup;
using AlvaNex.Entities.External;

namespace AlvaNex.Managers.Abstractions
{
    public interface IConfigurationControlUnitManager
    {
        Tuple<InitialStartupWizardModel, List<ParameterControlUnitCharacteristicExternalEntity>> MapParametersToWizardModel(InitialStartupWizardModel rootModel, List<ParameterTExternalEntity> parameters);

        List<List<ParameterTExternalEntity>> MapWizardModelToParameters(InitialStartupWizardModel rootModel, List<ParameterControlUnitCharacteristicExternalEntity> characteristics);

        StringBuilder GenerateEmailContent(InitialStartupWizardModel wizardModel, string newLine = "\r\n");
    }
}
