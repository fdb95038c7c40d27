/*
 * Creates a characteristic entry for a ModulA value from a parameter, but only if the parameter
 * has scaling with a non-negative Step and the given list holds no entry for that ModulA yet.
 * Otherwise it returns null.
 */
using AlvaNex.Managers.Abstractions;
using AlvaNex.Entities.External;
using System.Collections.Generic;
using System.Linq;

namespace AlvaNex.Managers
{
    public class ModulAManager : IModulAManager
    {
        public ParameterPumpModulACharacteristicExternalEntity MapParameterModulACharacteristic(
            ParameterTExternalEntity entity,
            List<ParameterPumpModulACharacteristicExternalEntity> parameters)
        {
            if (entity.Scaling != null && entity.Scaling.Step >= 0 &&
                parameters.FirstOrDefault(x => x.ModulA == entity.ModulA) == null)
            {
                return new ParameterPumpModulACharacteristicExternalEntity
                {
                    ModulA = entity.ModulA,
                    Scaling = entity.Scaling,
                    Unit = entity.Unit
                };
            }

            return null;
        }
    }
}
