/*
 * Contract for the ModulA pump cockpit: it fills the model from parameters along with matching
 * characteristics, builds email text with newLine defaulting to CRLF, and converts the model to
 * the ModulA configuration wizard model.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AlvaNex.Common.PageModels.Cockpit.Pump.ModulA;
using AlvaNex.Common.PageModels.Configuration.Pump.ModulA;
using AlvaNex.Entities.External;

namespace AlvaNex.Managers.Abstractions
{
    public interface ICockpitPumpsModulAManager
    {
        Tuple<CockpitPumpsModulARootModel, List<ParameterPumpModulACharacteristicExternalEntity>>  MapParametersToModel(CockpitPumpsModulARootModel rootModel, List<ParameterTExternalEntity> parameters);

        StringBuilder GenerateEmailContent(CockpitPumpsModulARootModel rootModel, string newLine = "\r\n");

        PumpConfigurationModulAWizardModel MapToConfigurationModel(CockpitPumpsModulARootModel rootModel);
    }
}
