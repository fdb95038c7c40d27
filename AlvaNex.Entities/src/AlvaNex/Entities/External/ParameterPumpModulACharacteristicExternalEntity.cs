using AlvaNex.Common.Enum.External;

namespace AlvaNex.Entities.External
{
    /// <summary>
    /// Scaling and unit of one ModulA pump parameter, kept to convert values written back.
    /// </summary>
    public class ParameterPumpModulACharacteristicExternalEntity
    {
        public ExternalPumpModulAParameterIdValue ModulA { get; set; }
        public ScalingTExternalEntity Scaling { get; set; }
        public ExternalUnitTValue Unit { get; set; }
    }
}
