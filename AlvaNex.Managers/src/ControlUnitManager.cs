/*
 * Creates a characteristic record (control unit, scaling and unit) from a parameter, at most once
 * per ControlUnit value already present in the given list.
 */
namespace AlvaNex.Managers
{
    #region Usings

    using System.Collections.Generic;
    using System.Linq;
    using Abstractions;
    using Entities.External;

    #endregion

    public class ControlUnitManager : IControlUnitManager
    {
        public ParameterControlUnitCharacteristicExternalEntity MapParameterControlUnitCharacteristic(ParameterTExternalEntity entity, List<ParameterControlUnitCharacteristicExternalEntity> parameters)
        {
            var characteristic = parameters.FirstOrDefault(x => x.ControlUnit == entity.ControlUnit);
            // Returns null when the list already has an entry for this control unit, when scaling
            // is missing, or when the step is negative. A step of zero is accepted. A null list
            // throws in FirstOrDefault.
            if (entity.Scaling != null && entity.Scaling.Step >= 0 && characteristic == null)
            {
                return new ParameterControlUnitCharacteristicExternalEntity
                {
                    ControlUnit = entity.ControlUnit,
                    Scaling = entity.Scaling,
                    Unit = entity.Unit
                };
            }

            return null;
        }
    }
}
