/*
 * Routes cockpit parameter mapping for ModulA pumps, VariA pumps and control units to the injected
 * per-device manager, returning whatever that manager returns. It also merges freshly read pump
 * parameters into a set of initial parameters, changing the elements of both collections in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlvaNex.Common.PageModels.Cockpit.ControlUnit;
using AlvaNex.Common.PageModels.Cockpit.Pump.ModulA;
using AlvaNex.Common.PageModels.Cockpit.Pump.VariAE;
using AlvaNex.Entities.External;
using AlvaNex.Managers.Abstractions;

namespace AlvaNex.Managers
{
    public class CockpitManager : ICockpitManager
    {
        private readonly ICockpitPumpsModulAManager _cockpitPumpsModulAManager;
        private readonly ICockpitPumpsVariAeManager _cockpitPumpsVariAEManager;
        private readonly ICockpitControlUnitManager _cockpitControlUnitManager;

        public CockpitManager(
            ICockpitPumpsModulAManager cockpitPumpsModulAManager,
            ICockpitPumpsVariAeManager cockpitPumpsVariAeManager,
            ICockpitControlUnitManager cockpitControlUnitManager)
        {
            _cockpitPumpsModulAManager = cockpitPumpsModulAManager;
            _cockpitPumpsVariAEManager = cockpitPumpsVariAeManager;
            _cockpitControlUnitManager = cockpitControlUnitManager;
        }

        public Tuple<CockpitPumpsModulARootModel, List<ParameterPumpModulACharacteristicExternalEntity>> MapParametersToCockpitPumpsModulARootModel(CockpitPumpsModulARootModel rootModel, List<ParameterTExternalEntity> parameters) => _cockpitPumpsModulAManager.MapParametersToModel(rootModel, parameters);

        public Tuple<CockpitPumpsVariAERootModel, List<ParameterPumpVariACharacteristicExternalEntity>> MapParametersToCockpitPumpsVariAERootModel(CockpitPumpsVariAERootModel rootModel, List<ParameterTExternalEntity> parameters) => _cockpitPumpsVariAEManager.MapParametersToModel(rootModel, parameters);

        public Tuple<CockpitControlUnitRootModel, List<ParameterControlUnitCharacteristicExternalEntity>> MapParametersToCockpitControlUnitRootModel(CockpitControlUnitRootModel rootModel, List<ParameterTExternalEntity> parameters) => _cockpitControlUnitManager.MapParametersToModel(rootModel, parameters);

        /// <summary>
        /// Mutates both inputs and returns the same list instance it was given; new parameters
        /// without a matching initial parameter pass through untouched.
        /// </summary>
        public List<ParameterTExternalEntity> MapInitialPumpParametersToNewParameters(List<ParameterTExternalEntity> parameters, IReadOnlyCollection<ParameterTExternalEntity> initialParameters)
        {
            foreach (var newParameter in parameters)
            {
                // An initial parameter matches when both its VariA and its ModulA ids equal the
                // new ones, and only the first match is taken.
                var oldParameter = initialParameters.FirstOrDefault(x => x.VariA == newParameter.VariA && x.ModulA == newParameter.ModulA);
                if (oldParameter == null) continue;

                // The value is always copied over, while unit and scaling are merged selectively
                // below.
                oldParameter.Value = newParameter.Value;

                // An unknown unit in the new data never replaces a known unit from the initial
                // data.
                if (newParameter.Unit != Common.Enum.External.ExternalUnitTValue.UnknownUnit)
                {
                    oldParameter.Unit = newParameter.Unit;
                }

                // Step and Max only take a new value when it is positive, but Min is always
                // copied, including zero or negatives. For example, old Step 2, Max 8, Min 0
                // merged with new Step 0, Max 10, Min -5 gives Step 2, Max 10, Min -5.
                if (newParameter.Scaling != null)
                {
                    oldParameter.Scaling = oldParameter.Scaling ?? new ScalingTExternalEntity();
                    oldParameter.Scaling.Step = newParameter.Scaling.Step > 0 ? newParameter.Scaling.Step : oldParameter.Scaling.Step;
                    oldParameter.Scaling.Max = newParameter.Scaling.Max > 0 ? newParameter.Scaling.Max : oldParameter.Scaling.Max;
                    oldParameter.Scaling.Min = newParameter.Scaling.Min;
                }

                // Writing the merged unit and scaling back means the returned parameters carry the
                // merged result, and both parameters then refer to the same scaling object.
                newParameter.Unit = oldParameter.Unit;
                newParameter.Scaling = oldParameter.Scaling;
            }

            return parameters;
        }
    }
}
