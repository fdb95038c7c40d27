/*
 * Contract for the VariAE pump cockpit: it fills the model from parameters along with VariA
 * characteristics, builds email text with newLine defaulting to CRLF, and converts the model to
 * the VariA configuration wizard model.
 */
using System;
using AlvaNex.Common.PageModels.Cockpit.Pump.VariAE;
using AlvaNex.Common.PageModels.Configuration.Pump.VariaE;
using AlvaNex.Entities.External;
using System.Collections.Generic;
using System.Text;

namespace AlvaNex.Managers.Abstractions
{
    public interface ICockpitPumpsVariAeManager
    {
        Tuple<CockpitPumpsVariAERootModel, List<ParameterPumpVariACharacteristicExternalEntity>> MapParametersToModel(CockpitPumpsVariAERootModel rootModel, List<ParameterTExternalEntity> parameters);

        StringBuilder GenerateEmailContent(CockpitPumpsVariAERootModel rootModel, string newLine = "\r\n");

        PumpConfigurationVariAWizardModel MapToConfigurationModel(CockpitPumpsVariAERootModel rootModel);
    }
}
