/*
 * Contract that fills three cockpit models from a parameter list: ModulA pump, VariAE pump and
 * control unit. Each mapping returns the filled model together with characteristic entities of its
 * own kind.
 */
using System;
using System.Collections.Generic;
using AlvaNex.Common.PageModels.Cockpit.ControlUnit;
using AlvaNex.Common.PageModels.Cockpit.Pump.ModulA;
using AlvaNex.Common.PageModels.Cockpit.Pump.VariAE;
using AlvaNex.Entities.External;

namespace AlvaNex.Managers.Abstractions
{
    public interface ICockpitManager
    {
        Tuple<CockpitPumpsModulARootModel, List<ParameterPumpModulACharacteristicExternalEntity>>  MapParametersToCockpitPumpsModulARootModel(CockpitPumpsModulARootModel rootModel, List<ParameterTExternalEntity> parameters);
        Tuple<CockpitPumpsVariAERootModel, List<ParameterPumpVariACharacteristicExternalEntity>>  MapParametersToCockpitPumpsVariAERootModel(CockpitPumpsVariAERootModel rootModel, List<ParameterTExternalEntity> parameters);
        Tuple<CockpitControlUnitRootModel, List<ParameterControlUnitCharacteristicExternalEntity>>  MapParametersToCockpitControlUnitRootModel(CockpitControlUnitRootModel rootModel, List<ParameterTExternalEntity> parameters);
        
        /// <summary>
        /// Takes the current parameter list and the initial parameters and returns a new parameter
        /// list. The initial set arrives as a read-only collection, so the signature offers no way
        /// to change it.
        /// </summary>
        List<ParameterTExternalEntity> MapInitialPumpParametersToNewParameters(List<ParameterTExternalEntity> parameters,
            IReadOnlyCollection<ParameterTExternalEntity> initialParameters);
    }
}
