/*
 * Turns one device parameter into a Vari A pump characteristic entity, given the list of known
 * characteristics.
 */
using System.Collections.Generic;
using AlvaNex.Entities.External;

namespace AlvaNex.Managers.Abstractions
{
    public interface IVariAeManager
    {
        ParameterPumpVariACharacteristicExternalEntity MapParameterVariAeCharacteristic(ParameterTExternalEntity entity, List<ParameterPumpVariACharacteristicExternalEntity> parameters);
    }
}
