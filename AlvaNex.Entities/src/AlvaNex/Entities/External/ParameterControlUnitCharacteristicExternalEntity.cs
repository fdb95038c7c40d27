using AlvaNex.Common.Enum.External;

namespace AlvaNex.Entities.External
{
    /// <summary>
    /// Scaling and unit of one control unit parameter, kept to convert values written back.
    /// </summary>
    public class ParameterControlUnitCharacteristicExternalEntity
    {
        public ExternalControlUnitParameterIdValue ControlUnit { get; set; }
        public ScalingTExternalEntity Scaling { get; set; }
        public ExternalUnitTValue Unit { get; set; }
    }
}
