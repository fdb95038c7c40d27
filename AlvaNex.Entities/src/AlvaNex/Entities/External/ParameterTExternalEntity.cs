/*
 * One device parameter, holding all three kinds of id side by side, of which IdCase selects the
 * one that applies. The value, its scaling and unit, and the read and write access levels complete
 * the entry.
 */
using AlvaNex.Common.Enum.External;

namespace AlvaNex.Entities.External
{
    /// <summary>
    /// One device parameter. IdCase tells which of the three ids is meant.
    /// </summary>
    public class ParameterTExternalEntity
    {
        public ExternalIdOneofCaseValue IdCase { get; set; }
        public ExternalControlUnitParameterIdValue ControlUnit { get; set; }
        public ExternalPumpModulAParameterIdValue ModulA { get; set; }
        public ExternalPumpVariAParameterIdValue VariA { get; set; }
        /// <summary>
        /// Whether Text or Number holds the value is given by Value.ValueCase.
        /// </summary>
        public ValueTExternalEntity Value { get; set; }
        /// <summary>
        /// With a Step of 0.5, a raw Number of 4 is shown as 2.
        /// </summary>
        public ScalingTExternalEntity Scaling { get; set; }
        public ExternalUnitTValue Unit { get; set; }
        public ExternalAccessLevelValue Read { get; set; }
        public ExternalAccessLevelValue Write { get; set; }
    }
}
