using AlvaNex.Common.Enum.External;

namespace AlvaNex.Entities.External
{
    /// <summary>
    /// Scaling and unit of one VariA-E pump parameter, kept to convert values written back.
    /// </summary>
    public class ParameterPumpVariACharacteristicExternalEntity
    {
        public ExternalPumpVariAParameterIdValue VariA { get; set; }
        public ScalingTExternalEntity Scaling { get; set; }
        public ExternalUnitTValue Unit { get; set; }
    }
}
