using System;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.PageModels.External;

namespace AlvaNex.Common.Attributes
{
    /// <summary>
    /// Ties a model property to a control unit parameter id. The id must stay the first
    /// constructor argument: the managers match properties on it by reflection. Type is the CLR
    /// type the value is read and written as, and must be the property's own type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ControlUnitParamAttribute : Attribute
    {
        public ControlUnitParamAttribute(ExternalControlUnitParameterIdValue controlUnitParameterId, Type type)
        {
            ControlUnitParameterId = controlUnitParameterId;
            Type = type;
        }

        public ExternalControlUnitParameterIdValue ControlUnitParameterId { get; }

        public Type Type { get; }

        /// <summary>
        /// The property value for a control unit parameter, or null for other id cases or a value
        /// that does not fit Type.
        /// </summary>
        public object GetValue(ExternalIdOneofCaseValue idCase, ValueTExternalModel value, ScalingTExternalModel scaling)
        {
            return idCase == ExternalIdOneofCaseValue.ControlUnit ? ParameterValueConverter.Convert(Type, value, scaling) : null;
        }
    }
}
