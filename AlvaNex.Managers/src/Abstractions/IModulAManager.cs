/*
 * Turns one device parameter into a Modul A pump characteristic entity, given the list of known
 * characteristics.
 */
using System.Collections.Generic;
using AlvaNex.Entities.External;

namespace AlvaNex.Managers.Abstractions
{
    public interface IModulAManager
    {
        ParameterPumpModulACharacteristicExternalEntity MapParameterModulACharacteristic(ParameterTExternalEntity entity, List<ParameterPumpModulACharacteristicExternalEntity> parameters);
    }
}
