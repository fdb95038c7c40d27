/*
 * Contract for the control-unit cockpit: reading a parameter's unit, filling the cockpit model
 * from parameters, converting it to the initial-startup wizard model and building email text.
 */
using System;
using AlvaNex.Common.PageModels.Cockpit.ControlUnit;
using AlvaNex.Entities.External;
using System.Collections.Generic;
using System.Text;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.PageModels.InitialStartup;

namespace AlvaNex.Managers.Abstractions
{
    public interface ICockpitControlUnitManager
    {
        string GetUnit(ExternalControlUnitParameterIdValue parameterId, List<ParameterTExternalEntity> parameters);

        Tuple<CockpitControlUnitRootModel, List<ParameterControlUnitCharacteristicExternalEntity>> MapParametersToModel(CockpitControlUnitRootModel rootModel, List<ParameterTExternalEntity> parameters);

        InitialStartupWizardModel MapToConfigurationModel(CockpitControlUnitRootModel rootModel);

        /// <summary>
        /// The newLine parameter defaults to a carriage return plus line feed.
        /// </summary>
        StringBuilder GenerateEmailContent(CockpitControlUnitRootModel rootModel, string newLine = "\r\n");
    }
}
