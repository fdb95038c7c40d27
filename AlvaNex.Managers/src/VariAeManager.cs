/*
 * Turns a parameter into a pump characteristic entry only when it has usable scaling and its VariA
 * is not yet in the given list.
 */
using System.Collections.Generic;
using System.Linq;
using AlvaNex.Entities.External;
using AlvaNex.Managers.Abstractions;

namespace AlvaNex.Managers
{
    public class VariAeManager : IVariAeManager
    {
        public ParameterPumpVariACharacteristicExternalEntity MapParameterVariAeCharacteristic(ParameterTExternalEntity entity, List<ParameterPumpVariACharacteristicExternalEntity> parameters)
        {
            // Returns null when Scaling is missing, Step is negative, or an entry with the same
            // VariA exists. For example, a second parameter with an existing VariA yields null, so
            // the list keeps one entry per VariA.
            if (entity.Scaling != null && entity.Scaling.Step >= 0.0 && parameters.FirstOrDefault(x => x.VariA == entity.VariA) == null)
            {
                return new ParameterPumpVariACharacteristicExternalEntity()
                {
                    VariA = entity.VariA,
                    Scaling = entity.Scaling,
                    Unit = entity.Unit
                };
            }
            return null;
        }
    }
}
