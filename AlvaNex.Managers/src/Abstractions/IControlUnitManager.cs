/*
 * Turns one device parameter into a control-unit characteristic entity, given the list of known
 * characteristics.
 */
using System.Collections.Generic;
using AlvaNex.Entities.External;

namespace AlvaNex.Managers.Abstractions
{
    public interface IControlUnitManager
    {
        ParameterControlUnitCharacteristicExternalEntity MapParameterControlUnitCharacteristic(ParameterTExternalEntity entity, List<ParameterControlUnitCharacteristicExternalEntity> parameters);
    }
}
